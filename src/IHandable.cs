/*
 * Object picked into a hand transform and dropped into a container.
 */
using UnityEngine;

public interface IHandable
{
    bool CanPick();
    void Pick(Transform handTransform);
    void Drop(IContainer container);
}
