/*
 * Switches the controlIsEnabled flag of AutoSpriteControlBase components, either on each direct
 * child of an object or on a single object, where its Collider is switched as well.
 */
using UnityEngine;

public static class UIControlEx
{
    /// <summary>
    /// 全ての子供の有効/無効の設定
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="enabled"></param>
    public static void SetEnableAllChildren(this GameObject parent, bool enabled)
    {
        if (parent == null) {
            return;
        }
        // Iterating the transform visits direct children only; children without the component are
        // skipped, and no collider is changed here.
        foreach (Transform item in parent.transform) {
            var c = item.GetComponent<AutoSpriteControlBase>();
            if (c != null) {
                c.controlIsEnabled = enabled;
            }
        }
    }

    /// <summary>
    /// 個別の有効/無効の設定
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="enabled"></param>
    public static void SetEnableControl(GameObject obj, bool enabled)
    {
        if (obj == null) {
            return;
        }
        var c = obj.GetComponent<AutoSpriteControlBase>();
        if (c != null) {
            c.controlIsEnabled = enabled;
        }
        var col = obj.GetComponent<Collider>();
        if (col != null) {
            col.enabled = enabled;
        }
    }
}
