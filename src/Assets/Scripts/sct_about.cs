/*
 * Opens and closes the about canvas, writing the running build's version into its label each time
 * it opens, for example "version : 1.3".
 */
using UnityEngine;
using UnityEngine.UI;

/*
=====================================
    Manage about panel controller
=====================================
*/

public class sct_about : MonoBehaviour
{
    public GameObject cvs_about;
    public Text txt_version;
	
    public void AboutDisplay()
    {
        cvs_about.SetActive(true);
        txt_version.text = "version : " + Application.version;
    }

    public void AboutReturnMenu()
    {
        cvs_about.SetActive(false);
    }
}
