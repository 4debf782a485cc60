/*
 * Opens a fixed external web page in the system browser when its link is clicked.
 */
using UnityEngine;

public class Credit : MonoBehaviour
{
    #region Create

    public void Show()
    {
       
    }

    #endregion

    #region Event

    public void OnClick_URL()
    {
        Application.OpenURL("https://www.wesnoth.org/");
    }

    #endregion    
}
