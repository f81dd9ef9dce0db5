/*
 * Fills a set of UI Text fields from a key-to-string dictionary. Start loads built-in defaults
 * with InitializeDefault and applies them. SetLabels later merges AppLabels into the same
 * dictionary and applies everything again, so keys it lacks keep their default text. Some fields
 * get their string through AnimateText, TypeWriterTextEffect or CreditText components instead of
 * Text.text, and three values are copied into static fields. SaveLabels writes every entry to
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class TextManager : MonoBehaviour {
    public Text FirstTitleText;
    public Text SecondTitleText;
    public Text ThirdTitleText;
    public Text FourthTitleText;

    public Text FirstTitleText1;
    public Text SecondTitleText1;
    public Text ThirdTitleText1;
    public Text FourthTitleText1;

    public Text StartTimeText;
    public Text ElapseTimeText;
    public Text AvalonDistanceText;
    public Text TransmissionText;

    public Text StartTimeText1;
    public Text ElapseTimeText1;
    public Text AvalonDistanceText1;
    public Text TransmissionText1;


    public Text FirstTextComing;

    public Text ImageText;
    public Text ImageText1;
    public Text ImageTextComingSoon;

    public Text VideoText;
    public Text VideoTextComingSoon;

    public Text ResetText;
    public Text ResetText1;
    public Text ResetTextDesc;

    public Text PopupTitleText;
    public Text PopupDescText;

    public Text CreditsText;

    /// <summary>
    /// Every key read in SetAppLabels must be present, or the lookup throws and the remaining
    /// assignments in that pass are skipped.
    /// </summary>
    Dictionary<string, string> labelsDictionary = new Dictionary<string, string>();

    public static string androidRateURL;
    public static string iOSRateURL;
    public static string supportMail;

    void Awake () {

    }
    public void SetLabels(AppLabels appLabels)
    {

        // Assigning by indexer adds new keys and overwrites existing ones, so defaults are
        // replaced in place and a key sent twice keeps its last text.
        for (int i = 0; i < appLabels.data.Count; i++)
        {
            labelsDictionary[appLabels.data[i].key] = appLabels.data[i].text;
        }

        StartCoroutine(SetAppLabels());
    }

    IEnumerator SetAppLabels()
    {
        // A zero-second wait defers the assignments to a later frame instead of applying them
        // during the call.
        yield return new WaitForSeconds(0.0f);

        FirstTitleText.text = labelsDictionary["firstTitletext"];
        SecondTitleText.text = labelsDictionary["secondTitleText"];
        ThirdTitleText.text = labelsDictionary["thirdTitleText"];
        FourthTitleText.text = labelsDictionary["fourthTitleText"];

        // Text.text is not set for these; the string is handed to each AnimateText's fullText.
        FirstTitleText1.GetComponent<AnimateText>().fullText = labelsDictionary["firstTitletext1"];
        SecondTitleText1.GetComponent<AnimateText>().fullText = labelsDictionary["secondTitleText1"];
        ThirdTitleText1.GetComponent<AnimateText>().fullText = labelsDictionary["thirdTitleText1"];
        FourthTitleText1.GetComponent<AnimateText>().fullText = labelsDictionary["fourthTitleText1"];

        StartTimeText.text = labelsDictionary["startTitleText"];
        ElapseTimeText.text = labelsDictionary["elapseTitleText"];
        AvalonDistanceText.text = labelsDictionary["avalonDistanceText"];
        TransmissionText.text = labelsDictionary["transmissionText"];

        StartTimeText1.text = labelsDictionary["startTitleText1"];
        ElapseTimeText1.text = labelsDictionary["elapseTitleText1"];
        AvalonDistanceText1.text = labelsDictionary["avalonDistanceText1"];
        TransmissionText1.text = labelsDictionary["transmissionText1"];

        // TypeWriterTextEffect reads fullText only after its one-second start delay, so a value
        // set before then is the one typed out.
        FirstTextComing.GetComponent<TypeWriterTextEffect>().fullText = labelsDictionary["firstTextComing"];

        ImageText.text =  labelsDictionary["imageText"];
        ImageText1.GetComponent<AnimateText>().fullText = labelsDictionary["imageText1"];
        ImageTextComingSoon.text = labelsDictionary["imageTextComingSoon"];

        VideoText.text = labelsDictionary["videoText"];
        VideoTextComingSoon.text = labelsDictionary["videoTextComingSoon"];

        ResetText.text = labelsDictionary["resetText"];
        ResetText1.GetComponent<AnimateText>().fullText = labelsDictionary["resetText1"];
        ResetTextDesc.text = labelsDictionary["resetTextDesc"];

        PopupTitleText.text = labelsDictionary["popupTitleText"];
        PopupDescText.text = labelsDictionary["popupDescText"];

        CreditsText.GetComponent<CreditText>()._TextCredit.text = labelsDictionary["Credits"];

        androidRateURL = labelsDictionary["AndroidRate"];
        iOSRateURL = labelsDictionary["iOSRate"];
        supportMail = labelsDictionary["SupportMail"];
    }
    void Start () {

        // Only an exact screen width of 1536 pixels shrinks the four title fonts to 42; any other
        // width keeps the scene's sizes.
        if (Screen.width == 1536)
        {
            Debug.Log("yes");
            FirstTitleText.fontSize = 42;
            SecondTitleText.fontSize = 42;
            ThirdTitleText.fontSize = 42;
            FourthTitleText.fontSize = 42;


        }

        // Defaults must be loaded before SetAppLabels reads them.
        InitializeDefault();
        StartCoroutine(SetAppLabels());
    }

    void InitializeDefault()
    {
        // Uses Add, so a second call throws on the first duplicate key.
        labelsDictionary.Add("firstTitletext","TASK LOG");
        labelsDictionary.Add("secondTitleText","INVESTIGATION \n SNAPSHOT");
        labelsDictionary.Add("thirdTitleText","INVESTIGATION \n REPORT");
        labelsDictionary.Add("fourthTitleText","AVALON \n TRANSMISSION");

        labelsDictionary.Add("firstTitletext1","TASK LOG");
        labelsDictionary.Add("secondTitleText1","INVESTIGATION \n SNAPSHOT");
        labelsDictionary.Add("thirdTitleText1","INVESTIGATION \n REPORT");
        labelsDictionary.Add("fourthTitleText1","AVALON \n TRANSMISSION");

        labelsDictionary.Add("startTitleText","Investigation Started");
        labelsDictionary.Add("elapseTitleText","Elapsed  Time");
        labelsDictionary.Add("avalonDistanceText","Avalon distance from earth");
        labelsDictionary.Add("transmissionText","Required transmission to Avalon");

        labelsDictionary.Add("startTitleText1","Investigation Started");
        labelsDictionary.Add("elapseTitleText1","Elapsed  Time");
        labelsDictionary.Add("avalonDistanceText1","Avalon distance from earth");
        labelsDictionary.Add("transmissionText1","Required transmission to Avalon");

        labelsDictionary.Add("firstTextComing","CONNECTING ");

        labelsDictionary.Add("imageText","IMAGE");
        labelsDictionary.Add("imageText1","IMAGE");
        labelsDictionary.Add("imageTextComingSoon","Coming Soon");

        labelsDictionary.Add("videoText","VIDEO");
        labelsDictionary.Add("videoTextComingSoon","Coming Soon");

        labelsDictionary.Add("resetText","RESET");
        labelsDictionary.Add("resetText1","RESET.");
        labelsDictionary.Add("resetTextDesc","Reset all the progress and start from beginning.");

        labelsDictionary.Add("popupTitleText","Connection error");
        labelsDictionary.Add("popupDescText","Unable to connect with the server. Please check your internet connection and try again.");
        labelsDictionary.Add("Credits","Alan Brooks\nBella Chen\nCarl Dawson\nDana Ellis\nEvan Foster\nFiona Grant\nGeorge Hill\nHannah Irwin\nIan Jacobs\nJulia Keller\nKevin Lane\nLaura Mason\nMark Nolan\nNina Ortiz\nOscar Price\nPaula Quinn\nRyan Scott\nSara Turner");
        labelsDictionary.Add("AndroidRate","https://itunes.apple.com/us/app/passengers-official-game/idYOUR_APP_ID?ls=1&mt=8");
        labelsDictionary.Add("iOSRate","http://studio.example/");
        labelsDictionary.Add("SupportMail","appsupport@studio.example");
    }

    public void SaveLabels()
    {
        // Each label is stored under its own dictionary key, sharing PlayerPrefs with other saved
        // keys; Save then writes them out.
        foreach (var key in labelsDictionary.Keys)
        {
            PlayerPrefs.SetString(key, labelsDictionary[key]);
        }
        PlayerPrefs.Save();
    }
}
