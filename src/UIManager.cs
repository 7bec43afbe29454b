/*
 * Holds the scene's UI references for the garage, game-mode, level and purchase screens behind a
 * static instance. Apart from the singleton check in Awake, its only method is ShowPurchase, which
 * fills in the message before showing the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    [Header("Garage")]
    public Text moneyText;
    public GameObject buyObject;
    public GameObject buyPopUpObject;
    public GameObject goToStorePopUp;
    public GameObject garageBar;
    /// <summary>
    /// If this array is handed to Utilities, entry 0 must be the rim button row and entry 1 the
    /// colour row, because SelectRim and SelectColor read them in that order.
    /// </summary>
    public RectTransform[] garageRects;
    public GameObject[] rimLocks;
    public GameObject[] colorLocks;
    public Image[] upgradeIconImgs;
    public Slider[] carValues;

    [Header("Game Modes")]
    public Image modeInfoImg;
    public Sprite[] modeInfoSprites;
    public Text modeNameText;
    public Text modeInfoText;
    public Button[] gameModeButtons;
    public Sprite gameModeSprite;
    public RectTransform[] levelContents;
    public RectTransform[] levelSelects;
    public GameObject loading;
    public Image loadingImg;

    [Header("Others")]
    public GameObject[] giftObjects;
    public Button crossButton;
    public GameObject purchasePanel;
    public Text purchaseText;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void ShowPurchase(string text)
    {
        purchaseText.text = text;
        purchasePanel.SetActive(true);
    }
}
