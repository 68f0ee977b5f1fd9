/*
 * Routes each UI button press to one action chosen by the inspector-set buttonType. Title-menu
 * buttons load a scene by name. In-game buttons find scene objects by name and call their
 * controllers. Account buttons call the shared MasterController singleton. No state is kept
 * between clicks: each press looks up its target again, so the named object must exist in the
 * current scene when the button is clicked.
 */
using UnityEngine;

public class ButtonController : MonoBehaviour
{

    /// <summary>
    /// Set per button in the inspector; a value with no matching case makes a click do nothing.
    /// </summary>
    public ButtonType buttonType;

    public void OnClick()
    {
        switch (buttonType)
        {
            case ButtonType.BackToTop:
                // LoadLevel only switches scenes later in the frame, so the save on the next line
                // still runs before the title scene replaces this one.
                Application.LoadLevel("TitleTop");
                MonoSingleton<PlayData>.instance.SavePlaydata();
                break;		
            case ButtonType.TopGameStart:
                Application.LoadLevel("StageSelect");
                break;

            case ButtonType.TopStatus:
                Application.LoadLevel("Status");
                break;

            case ButtonType.TopShop:
                Application.LoadLevel("Store");
                break;

            case ButtonType.TopHelp:
                Application.LoadLevel("Rulebook");
                break;

            case ButtonType.TopOption:
                Application.LoadLevel("Option");
                break;

            case ButtonType.Information:
                Application.LoadLevel("Information");
                break;

            case ButtonType.InformationBack:
                // GameObject.Find returns null when no active object has this name, and the
                // chained GetComponent call then throws; the same holds for every Find below.
                GameObject.Find("InformationController").GetComponent<InformationContoroller>().InformationBack();
                break;

            case ButtonType.MainPause:
                GameObject.Find("SceneController").GetComponent<SceneController>().GamePause();
                break;

            case ButtonType.MainGiveup:
                // Time scale goes back to normal before the result coroutine starts, because waits
                // on scaled time inside it would not advance at a scale of zero.
                Time.timeScale = 1.0f;
                // The coroutine is started by its method name as a string, so a rename of
                // GameResult is not caught at compile time.
                GameObject.Find("Gui").GetComponent<GuiController>().StartCoroutine("GameResult");
                break;

            case ButtonType.MainCamera:
                GameObject.Find("SceneController").GetComponent<SceneController>().GamePause();
                break;
            case ButtonType.MainShare:
                GameObject.Find("SceneController").GetComponent<SceneController>().GamePause();
                break;

            case ButtonType.MainStageSelect:
                GameObject.Find("SceneController").GetComponent<SceneController>().GameExit();
                break;

            case ButtonType.MainRetry:
                GameObject.Find("SceneController").GetComponent<SceneController>().GameRetry();
                break;

            case ButtonType.ItemMap:
                GameObject.Find("Gui").GetComponent<GuiController>().MapView();
                break;

            case ButtonType.ItemBelaydevice:
                // The three item buttons differ only in which Item value they pass to the same
                // PlayerController method.
                GameObject.Find("PlayerController").GetComponent<PlayerController>().ItemUse(Item.Belay);
                break;

            case ButtonType.ItemChoco:
                GameObject.Find("PlayerController").GetComponent<PlayerController>().ItemUse(Item.Choco);
                break;

            case ButtonType.ItemWater:
                GameObject.Find("PlayerController").GetComponent<PlayerController>().ItemUse(Item.Drink);
                break;

            case ButtonType.TopResister:
                print("Resister");
                break;
            case ButtonType.OfficialWeb:
                string OFFICIAL_WEB_LINK = "http://www.official-site.example";
                // Hands the address to the platform, which opens it outside the game.
                Application.OpenURL(OFFICIAL_WEB_LINK);
                break;

            case ButtonType.AgreementCheck:
                // These account and agreement buttons hold no logic here; each forwards to one
                // MasterController method.
                MonoSingleton<MasterController>.instance.CallAgreementCheck();
                break;
            case ButtonType.TermsAgreement:
                MonoSingleton<MasterController>.instance.CallTermsAgreement();
                break;
            case ButtonType.PrivacyPolicies:
                MonoSingleton<MasterController>.instance.CallPrivacyPolicies();
                break;
            case ButtonType.BackAgreement:
                MonoSingleton<MasterController>.instance.CallAgreement();
                break;		
            case ButtonType.Resistration:
                MonoSingleton<MasterController>.instance.Resistration();
                break;
            case ButtonType.ResetAccount:
                MonoSingleton<MasterController>.instance.ResetAccount();
                break;
            case ButtonType.Login:
                MonoSingleton<MasterController>.instance.LoginCheck();
                break;

        }
    }
}
