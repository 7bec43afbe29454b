/*
 * Downloads a JSON promotion description from jsonRawURL and, if the promotion is enabled and not
 * yet seen on this device, reveals a cross-promotion button in the shared UI. Start launches the
 * download coroutine only when some network is reachable. The parsed fields are kept in private
 * state so MessageButton can later open the panel and OpenPlatformStore can open the store link,
 * mark the promotion as seen in PlayerPrefs and optionally pay a coin reward. The seen flag is
 * keyed by the promotion id, so publishing a new id shows the promotion again.
 */
using UnityEngine.UI;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

[System.Serializable]
public class CrossPromotion_Game {
    public bool showPromo;
    public string id;
    public string playStoreID;
    public string btnText;
    public string messageText;

    public bool isReward;
    public int rewardAmount;
}

public class CrossPromotion : MonoBehaviour {

    public string jsonRawURL = string.Empty;

	public GameObject Panel_CrossPromotion;
	public Text buttonText;
    public Text messageText;
    public GameObject installButton;
    private string gameId = string.Empty;
    private string global_playStoreID = string.Empty;

    private bool isReward;
    private int rewardAmount;

	void Start () {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("Error. Check internet!");
        }
        else{

            StartCoroutine(Load_CrossPromotion());
        }
	}

	public IEnumerator Load_CrossPromotion() {
        Debug.Log("Initilize Cross Promotion...");
        using UnityWebRequest www = UnityWebRequest.Get(jsonRawURL);
 
         // Suspends the coroutine until the request finishes; the using declaration disposes the
         // request whichever exit the coroutine takes.
         yield return www.SendWebRequest();
 
         if(www.isNetworkError || www.isHttpError) {
             Debug.LogWarning("Load json file error: " + www.error);
         }
         else {
                    // Show results as text
                    string fullText = www.downloadHandler.text;

                    //Parse json to object
                    CrossPromotion_Game game = ParseJSON_ToGame(fullText);

                    if(game == null) {
                        Debug.LogWarning("JSON Parsing returned null");
                        yield break;
                    }
                    if(!game.showPromo) {
                        Debug.Log("show promo false, breaking");
                        yield break;
                    }
                    gameId = game.id;
                    global_playStoreID = game.playStoreID;

                    buttonText.text = game.btnText;
                    rewardAmount = game.rewardAmount;
                    isReward = game.isReward;
                    messageText.text = game.messageText;
                    // PlayerPrefs.GetInt returns 0 for a missing key, so an id never opened before
                    // passes this check; the labels above are filled even when this returns early.
                    if(PlayerPrefs.GetInt(gameId) == 1) {
                        Debug.Log("this game is showed to this user, returning");
                        yield break;
                    }
                    UIManager.instance.crossButton.gameObject.SetActive(true);
        }
    }

    #region JSON Parsing
    private CrossPromotion_Game ParseJSON_ToGame(string json) {
        CrossPromotion_Game game = JsonUtility.FromJson<CrossPromotion_Game>(json);
        if(game != null) {
            return game;
        }
        Debug.LogWarning("Cannot serialize json to object");
        return null;
    }
    #endregion

     #region Button Operations
    public void MessageButton() {
        UIManager.instance.crossButton.gameObject.SetActive(false);
        Panel_CrossPromotion.SetActive(true);
        SoundManager.instance.PlayButtonSound();
    }
    public void OpenPlatformStore() {
        // playStoreID goes straight to OpenURL, so the JSON must hold a full URL; storing 1 under
        // the id keeps the button hidden on later launches.
        Application.OpenURL(global_playStoreID);
        PlayerPrefs.SetInt(gameId,1);

        if(isReward) {
            StartCoroutine(WaitAndGivePrize());
        }
        else {
            Panel_CrossPromotion.SetActive(false);
        }
    }
    IEnumerator WaitAndGivePrize() {
        // The panel stays open after the store link is opened, so the reward message can be read
        // for two seconds before the panel closes.
        yield return new WaitForSeconds(0.1F);
        
        installButton.SetActive(false);
        messageText.text = string.Format("Earned coin <color=#00ff00ff> {0:n0} </color>",rewardAmount);
        Garage.instance.PlayerMoney += rewardAmount;
         
        yield return new WaitForSeconds(2.0F);
        Panel_CrossPromotion.SetActive(false);
        
    }
    #endregion
    

}
