/*
 * Highlightable object; PlayerController passes select type 1 when an action is available,
 * otherwise 0.
 */
using UnityEngine;

public interface ISelectable
{
    void Select(bool isSelected, int selectType = 1);
}
