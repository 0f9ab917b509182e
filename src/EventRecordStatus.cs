using System;using System.Collections.Generic;using System.Collections;
using System.Runtime.InteropServices;using System.Text.RegularExpressions;
using UnityEngine;using Fyber.Unity.PlatformDependent;namespace Analytics{
/// <summary>
/// Represents the current state of the event record.
/// </summary>

public enum EventRecordStatus
{
/// <summary>
/// Failed is 0, so default(EventRecordStatus) and an unset status read as Failed.
/// </summary>
Failed			,Recorded			,UniqueCountExceeded
,ParamsCountExceeded			,LogCountExceeded
,LoggingDelayed}
}
