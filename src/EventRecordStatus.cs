namespace Analytics
{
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
