/*
 * Callback and control interfaces for game components: fades report through OnComplete, while
 * message boxes, store purchases and server requests report through OnResult, and menus are shown
 * and hidden.
 */
using UnityEngine;

public interface iFadeInOut
{
    void OnComplete(eFadeType fadeType, eFadeEffectType fadeEffectType);
}

public interface iMenu
{
    /// <summary>
    /// reload is false when a caller omits it.
    /// </summary>
    void Show(bool reload = false);
    void Hide();
}

public interface iMessageBox
{
    void OnResult(eMessageBoxType messageBoxType, eMessageBoxResult result, GameObject go);
}

public interface iOptionButton
{
    void SetSelect(OptionButton button);
}

public interface iSelectUIItem
{
    void SetSelect(SelectUIItem item);
}

public interface iStoreResult
{
    void OnResult(Sysanex.eRealStoreItemID itemID, Sysanex.eStorePurchaseResult result);
}

public interface iWWWResult
{
    void OnResult(eServerAPIType apiType, eServerResult result, object data);
}
