/*
 * Drives a quiz-lab screen where the user sees how many quizzes they have suggested and evaluated,
 * picks a category, and then either writes a new quiz with four answers or fetches a quiz to
 * evaluate in another scene, all filtered by a chosen language. Each panel is shown only after an
 * HTTP request returns code 200 and the response's userId equals UserInfo.userId. Otherwise the
 * panel stays hidden. ChoiceLanguage and ChoiceCategory are shared state: the drop boxes set them,
 * and the request methods read them to build URLs or the suggest message. The flow runs from Init
 * to the main panel, then to a category panel, then to the suggest panel or the EvaluateQuiz
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using System;
using Com.Selreria.Game;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.MessageSet;
using UnityEngine.Events;

public class QuizLabPopup : MonoBehaviour {
    [Header("개수 텍스트")]
    public Text SuggestQuizText;
    public Text EvaluateQuizText;
    public Text EvaluableQuizText;
    [Header("카테고리별 개수 정보")]
    public QuizLabCategory[] SuggestCategoryList;
    public QuizLabCategory[] EvaluateCategoryList;
    public QuizLabCategory[] EvaluableCategoryList;
    [Header("패널 및 팝업")]
    public GameObject MainPanel;
    public GameObject SuggestCategoryPanel;
    public GameObject EvaluateCategoryPanel;
    public GameObject SuggestQuizPanel;
    [Header("언어 및 카테고리 드랍박스")]
    public GameObject LanguageDropBox;
    public GameObject LanguageDropList;
    public Image LanguageDropImage;
    public Text LanguageDropText;
    public Transform LanguageArrow;
    public GameObject CategoryDropList;
    public Image CategoryDropImage;
    public Text CategoryDropText;
    public Transform CategoryArrow;
    public ImageInfo[] DropBoxImageList;
    [Header("퀴즈만들기 퀴즈&정답 InputField")]
    public InputField QuizInputField;
    public InputField[] AnswerInputFieldList;
    public Button Suggest_OK_Button;
    public GameObject Suggest_OK_Button_OFF;
    /// <summary>
    /// Pairs a category button with the Text that shows its count. The button's GameObject name
    /// must be one of the codes EDU, ENT, GNK, SOC or SPO, because SetCategoryCount and the
    /// category handlers switch on or parse that name.
    /// </summary>
    [Serializable]
    public class QuizLabCategory {
        public GameObject category;
        public Text count;
    }

    /// <summary>
    /// One entry for GetSprite, which matches the name exactly. Language strings and category
    /// strings passed to the drop boxes must equal an entry's name to get a sprite.
    /// </summary>
    [Serializable]
    public class ImageInfo {
        public string name;
        public Sprite sprite;
    }
    /// <summary>
    /// Only a starting value, because InitLanguageDropBox overwrites it from UserInfo.userLanguage
    /// on every enable, before the first request is sent.
    /// </summary>
    private LANGUAGE ChoiceLanguage = LANGUAGE.Tagalog;
    private CATEGORY ChoiceCategory;
    private string quiz = string.Empty;
    /// <summary>
    /// Holds the four answer texts in input order. OnEndEdit writes index n-1 for a field named
    /// Input_Answer_n, and OK_SuggestQuizButton sends them in this order.
    /// </summary>
    private string[] exampleList = new string[4];
    /// <summary>
    /// Each of these strings is used twice: as a segment of the category request URL, and as the
    /// key SetCategoryCount and its callback compare against.
    /// </summary>
    private const string SUGGEST = "suggest";
    private const string EVALUATE = "evaluate";

    /// <summary>
    /// Runs every time the popup object is enabled, so reopening it discards earlier input and
    /// fetches the counts again.
    /// </summary>
    private void OnEnable() {
        Init();
    }

    /// <summary>
    /// Hides the language box and every panel first. The main panel and language box come back only
    /// inside the Request_QuizLab callback, so a failed request leaves the popup empty.
    /// </summary>
    private void Init() {
        InitLanguageDropBox();
        InitCategoryDropBox();
        LanguageDropBox.SetActive(false);
        MainPanel.SetActive(false);
        SuggestCategoryPanel.SetActive(false);
        EvaluateCategoryPanel.SetActive(false);
        SuggestQuizPanel.SetActive(false);
        Request_QuizLab();
    }
    #region QuizLab Request
    /// <summary>
    /// Builds the GET path quizlab/{userId}/{locale} from ChoiceLanguage, for example
    /// quizlab/42/Tagalog. msg is used only to carry the locale string.
    /// </summary>
    private void Request_QuizLab() {
        REQ_QuizLab msg = new REQ_QuizLab();
        msg.locale = ChoiceLanguage.ToString();
        string jsonUrl = string.Format("quizlab/{0}/{1}", UserInfo.userId, msg.locale);
        
        MasterAgent.Instance.HttpGetSend<RES_QuizLab>(jsonUrl, delegate (RES_QuizLab res, int code) {
            if (code == 200) {
                // Responses for another user are dropped. Each count at or above 9,999,999 shows
                // the capped label "9,999,999+"; lower counts go through Helper.FormatComma with 0
                // as its second argument.
                if (res.userId == UserInfo.userId) {
                    //퀴즈 수
                    if(res.suggestCount >= 9999999) {
                        SuggestQuizText.text = "9,999,999+";
                    } else
                    {
                        SuggestQuizText.text = Helper.FormatComma(res.suggestCount, 0);
                    }                    
                    if(res.evaluateCount >= 9999999) {
                        EvaluateQuizText.text = "9,999,999+";
                    } else {
                        EvaluateQuizText.text = Helper.FormatComma(res.evaluateCount, 0);
                    }
                    if(res.evaluableCount >= 9999999) {
                        // The evaluable total is prefixed with a slash so that it reads as the
                        // denominator after the evaluated count.
                        EvaluableQuizText.text = "/9,999,999+";
                    } else {
                        EvaluableQuizText.text = "/" + Helper.FormatComma(res.evaluableCount, 0);
                    }

                    MainPanel.SetActive(true);
                    LanguageDropBox.SetActive(true);
                }
            }
        });
    }

    /// <summary>
    /// Fetches per-category counts from quizlab/{type}/{userId}/{locale}, where type is SUGGEST or
    /// EVALUATE. The callback fills the labels through SetCategoryCount and only then shows the
    /// matching category panel.
    /// </summary>
    private void Request_QuizLabCateogry(string type) {
        string locale = ChoiceLanguage.ToString();
        string jsonUrl = string.Format("quizlab/" + type + "/{0}/{1}", UserInfo.userId, locale); ;

        MasterAgent.Instance.HttpGetSend<RES_QuizLabCategory>(jsonUrl, delegate (RES_QuizLabCategory res, int code) {
            if (code == 200) {
                if (res.userId == UserInfo.userId) {
                    if(type == SUGGEST) {
                        SetCategoryCount(SUGGEST, res);
                        SuggestCategoryPanel.SetActive(true);
                    } else if(type == EVALUATE) {
                        SetCategoryCount(EVALUATE, res);
                        EvaluateCategoryPanel.SetActive(true);
                    }
                }
            }
        });
    }

    /// <summary>
    /// The suggest rows take res.edu through res.spo. For evaluate, the evaluate rows take the
    /// evaluateXXX fields, and the evaluable rows reuse the plain fields with a slash in front. For
    /// example, with evaluateEDU = 3 and edu = 10, the EDU rows read 3 and /10.
    /// </summary>
    private void SetCategoryCount(string type, RES_QuizLabCategory res) {
        long count = 0;
        if(type == SUGGEST) {
            for(int i = 0; i < SuggestCategoryList.Length; i++) {
                switch(SuggestCategoryList[i].category.name) {
                    case "EDU":
                        count = res.edu;
                        break;
                    case "ENT":
                        count = res.ent;
                        break;
                    case "GNK":
                        count = res.gnk;
                        break;
                    case "SOC":
                        count = res.soc;
                        break;
                    case "SPO":
                        count = res.spo;
                        break;
                }

                // Uses the same 9,999,999 cap as the totals in Request_QuizLab, so totals and
                // per-category labels look the same.
                if (count >= 9999999) {
                    SuggestCategoryList[i].count.text = "9,999,999+";
                } else {
                    SuggestCategoryList[i].count.text = Helper.FormatComma(count, 0);
                }
            }
        } else if(type == EVALUATE) {
            for(int i = 0; i < EvaluateCategoryList.Length; i++) {
                switch (EvaluateCategoryList[i].category.name) {
                    case "EDU":
                        count = res.evaluateEDU;
                        break;
                    case "ENT":
                        count = res.evaluateENT;
                        break;
                    case "GNK":
                        count = res.evaluateGNK;
                        break;
                    case "SOC":
                        count = res.evaluateSOC;
                        break;
                    case "SPO":
                        count = res.evaluateSPO;
                        break;
                }

                if (count >= 9999999) {
                    EvaluateCategoryList[i].count.text = "9,999,999+";
                } else {
                    EvaluateCategoryList[i].count.text = Helper.FormatComma(count, 0);
                }
            }
            // Evaluable rows are filled only on the EVALUATE path; a SUGGEST response never
            // touches them.
            for (int i = 0; i < EvaluableCategoryList.Length; i++) {
                switch (EvaluableCategoryList[i].category.name) {
                    case "EDU":
                        count = res.edu;
                        break;
                    case "ENT":
                        count = res.ent;
                        break;
                    case "GNK":
                        count = res.gnk;
                        break;
                    case "SOC":
                        count = res.soc;
                        break;
                    case "SPO":
                        count = res.spo;
                        break;
                }
                if (count >= 9999999) {
                    EvaluableCategoryList[i].count.text = "/9,999,999+";
                } else {
                    EvaluableCategoryList[i].count.text = "/" + Helper.FormatComma(count, 0);
                }
            }
        }
    }
    #endregion

    #region Button
    /// <summary>
    /// Hides the main panel right away. The suggest category panel appears only when the category
    /// request succeeds.
    /// </summary>
    public void SuggestQuizButton() {
        MainPanel.SetActive(false);
        Request_QuizLabCateogry(SUGGEST);
    }

    /// <summary>
    /// Re-enables the evaluate category buttons, because ChoiceEvaluateCategory disables them while
    /// its request is pending.
    /// </summary>
    public void EvaluateQuizButton() {
        MainPanel.SetActive(false);
        Request_QuizLabCateogry(EVALUATE);
        ActiveAllEvaluateCategoryButton();
    }

    /// <summary>
    /// category.name must be a CATEGORY code. ChoiceCategoryDropBox stores it and updates the drop
    /// box, and InitSuggestPanel clears input from any earlier quiz before the panel is shown.
    /// </summary>
    public void ChoiceSuggestCategory(GameObject category) {
        ChoiceCategoryDropBox(category.name);
        InitSuggestPanel();
        SuggestCategoryPanel.SetActive(false);
        SuggestQuizPanel.SetActive(true);
    }

    /// <summary>
    /// Disables every evaluate category button first, so further taps cannot start another request
    /// while this one is pending. Enum.Parse throws if the object's name is not a CATEGORY member.
    /// </summary>
    public void ChoiceEvaluateCategory(GameObject category) {
        InActiveAllEvaluateCategoryButton();
        ChoiceCategory = (CATEGORY)Enum.Parse(typeof(CATEGORY), category.name);
        // The selection is stored in GameInfo, and the URL below is built from those stored values
        // rather than from the local fields.
        GameInfo.SelectCategory = ChoiceCategory;
        GameInfo.SelectLanguage = ChoiceLanguage;
        REQ_QuizLabEvaluate msg = new REQ_QuizLabEvaluate();
        msg.category = GameInfo.SelectCategory.ToString();
        msg.language = GameInfo.SelectLanguage.ToString();
        // Produces a path such as quizlab/evaluate/42/SPO/Tagalog, with the user id, the category
        // code and the language name.
        string jsonUrl = string.Format("quizlab/evaluate/{0}/{1}/{2}", UserInfo.userId, GameInfo.SelectCategory.ToString(), msg.language);

        MasterAgent.Instance.HttpGetSend<RES_QuizLabEvaluate>(jsonUrl, delegate (RES_QuizLabEvaluate res, int code) {
            if (code == 200) {
                if(res.userId == UserInfo.userId) {
                    if(res.result == "OK") {
                        // On OK the received quiz goes to Helper.SetQuizEvaluate, and then a
                        // coroutine started on this component loads the EvaluateQuiz scene.
                        Helper.SetQuizEvaluate(new QuizInfo() { quizId = res.quizId, quiz = res.quiz, exampleList = res.exampleList, category = res.category });

                        StartCoroutine(Helper.GoToMoveScene("EvaluateQuiz", true));
                    }
                    else if(res.result == "NOTHING") {
                        // On NOTHING a localized popup is shown, and the buttons are re-enabled
                        // only from its callback. Any other result, or a code other than 200,
                        // leaves the buttons disabled until EvaluateQuizButton runs again.
                        PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("quizlab.nothing"), false, POPUP_TYPE.OK_ONLY, delegate () {
                            ActiveAllEvaluateCategoryButton();
                        });
                    }
                }
            }
        });
    }

    private void ActiveAllEvaluateCategoryButton() {
        foreach(QuizLabCategory q in EvaluateCategoryList) {
            q.category.GetComponent<Button>().interactable = true;
        }
    }
    private void InActiveAllEvaluateCategoryButton() {
        foreach (QuizLabCategory q in EvaluateCategoryList) {
            q.category.GetComponent<Button>().interactable = false;
        }
    }


    /// <summary>
    /// Opens a fixed external status page through the platform's URL handler; nothing in this popup
    /// changes.
    /// </summary>
    public void MyQuizStatusButton() {
        Application.OpenURL("https://quizstatus.example");
    }

    #endregion

    /// <summary>
    /// Searches the list in order and returns the sprite of the first entry with an exactly equal
    /// name, or null if none matches.
    /// </summary>
    public Sprite GetSprite(string name) {
        for(int i=0;i<DropBoxImageList.Length; i++) {
            if(DropBoxImageList[i].name == name) {
                return DropBoxImageList[i].sprite;
            }
        }
        return null;
    }

    /// <summary>
    /// Closes whichever drop list is open and turns its arrow back to 0 degrees. Throughout this
    /// class, an arrow at 180 degrees marks an open list.
    /// </summary>
    public void CloseDropBox() {
        if (CategoryDropList.activeSelf) {
            CategoryDropList.SetActive(false);
            CategoryArrow.localRotation = Quaternion.Euler(0, 0, 0);
        }
        if (LanguageDropList.activeSelf) {
            LanguageDropList.SetActive(false);
            LanguageArrow.localRotation = Quaternion.Euler(0, 0, 0);
        }
    }
    /// <summary>
    /// If the category list is open, a tap on the language box only closes that list and returns,
    /// so a single tap never leaves both lists open.
    /// </summary>
    public void ClickLanguageDropBox() {
        if (CategoryDropList.activeSelf) {
            CategoryDropList.SetActive(false);
            CategoryArrow.localRotation = Quaternion.Euler(0, 0, 0);
            return;
        }

        LanguageDropList.SetActive(!LanguageDropList.activeSelf);
        if (LanguageDropList.activeSelf) {
            LanguageArrow.localRotation = Quaternion.Euler(0, 0, 180);
        } else {
            LanguageArrow.localRotation = Quaternion.Euler(0, 0, 0);
        }
    }

    /// <summary>
    /// lang must be both an ImageInfo name and a LANGUAGE member, otherwise Enum.Parse throws.
    /// After storing it, the method refetches counts for whichever panels are currently visible, so
    /// the numbers follow the new language.
    /// </summary>
    public void ChoiceLanguageDropBox(string lang) {
        LanguageArrow.localRotation = Quaternion.Euler(0, 0, 0);
        LanguageDropList.SetActive(false);
        LanguageDropText.text = lang;
        LanguageDropImage.sprite = GetSprite(lang);
        ChoiceLanguage = (LANGUAGE)Enum.Parse(typeof(LANGUAGE), lang);
        if (SuggestCategoryPanel.activeSelf) {
            Request_QuizLabCateogry(SUGGEST);
        } else if (EvaluateCategoryPanel.activeSelf) {
            Request_QuizLabCateogry(EVALUATE);
        }
        if (MainPanel.activeSelf) {
            Request_QuizLab();
        }
    }

    /// <summary>
    /// Shows the user's saved language and makes it the starting value of ChoiceLanguage. It throws
    /// if that language is not a LANGUAGE member.
    /// </summary>
    public void InitLanguageDropBox() {
        string language = UserInfo.userLanguage;
        LanguageArrow.localRotation = Quaternion.Euler(0, 0, 0);
        LanguageDropList.SetActive(false);
        LanguageDropText.text = language;
        LanguageDropImage.sprite = GetSprite(language);
        ChoiceLanguage = (LANGUAGE)Enum.Parse(typeof(LANGUAGE), language);
    }

    public void ClickCategoryDropBox() {
        
        CategoryDropList.SetActive(!CategoryDropList.activeSelf);
        if (CategoryDropList.activeSelf) {
            CategoryArrow.localRotation = Quaternion.Euler(0, 0, 180);
        } else {
            CategoryArrow.localRotation = Quaternion.Euler(0, 0, 0);
        }
    }

    /// <summary>
    /// The label shows the readable name from GetCategory, while the sprite lookup and the enum
    /// parse both use the raw code.
    /// </summary>
    public void ChoiceCategoryDropBox(string category) {
        CategoryArrow.localRotation = Quaternion.Euler(0, 0, 0);
        CategoryDropList.SetActive(false);
        CategoryDropText.text = GetCategory(category);
        CategoryDropImage.sprite = GetSprite(category);
        ChoiceCategory = (CATEGORY)Enum.Parse(typeof(CATEGORY), category);
    }

    /// <summary>
    /// Maps a category code to a display label; the line breaks split long names over two lines. An
    /// unknown code returns an empty string.
    /// </summary>
    public string GetCategory(string category) {
        string returnCategory = string.Empty;
        switch (category) {
            case "EDU":
                returnCategory = "Education";
                break;
            case "ENT":
                returnCategory = "Entertain\nment";
                break;
            case "GNK":
                returnCategory = "General\nKnowledge";
                break;
            case "SOC":
                returnCategory = "Society";
                break;
            case "SPO":
                returnCategory = "Sports";
                break;

        }
        return returnCategory;
    }

    /// <summary>
    /// Resets the stored category to EDU each time the popup is enabled.
    /// </summary>
    public void InitCategoryDropBox() {
        string category = "Education";
        CategoryArrow.localRotation = Quaternion.Euler(0, 0, 0);
        CategoryDropList.SetActive(false);
        CategoryDropText.text = category;
        CategoryDropImage.sprite = GetSprite(category);
        ChoiceCategory = CATEGORY.EDU;
    }

    /// <summary>
    /// Clears the cached quiz, answers and input fields, and shows the OFF overlay. OK stays
    /// blocked until OnEndEdit finds the quiz and all four answers filled.
    /// </summary>
    private void InitSuggestPanel() {
        quiz = string.Empty;
        for (int i = 0; i < exampleList.Length; i++) {
            exampleList[i] = string.Empty;
        }
        InitInputField();
        Suggest_OK_Button_OFF.SetActive(true);
    }

    public void InitInputField() {
        QuizInputField.text = string.Empty;
        for (int i = 0; i < AnswerInputFieldList.Length; i++) {
            AnswerInputFieldList[i].text = string.Empty;
        }
    }

    public void OnEndEdit(GameObject obj) {
        // Quiz, Answer_Num
        // ex) Input_Quiz
        // ex) Input_Answer_1
        // ex) Input_Answer_2
        // ex) Input_Answer_3
        // ex) Input_Answer_4

        string[] textArray = obj.name.Split('_');
        // The field is identified by splitting its object name on underscores. For example,
        // Input_Answer_3 gives ["Input","Answer","3"] and writes exampleList[2]. A name with fewer
        // than two parts, or an answer number outside 1 to 4, throws.
        if (textArray[1] == "Quiz") {
            quiz = (string.IsNullOrEmpty(QuizInputField.text)) ? string.Empty : QuizInputField.text;
        } else if (textArray[1] == "Answer") {
            int i = Int32.Parse(textArray[2]) - 1;
            exampleList[i] = (string.IsNullOrEmpty(AnswerInputFieldList[i].text)) ? string.Empty : AnswerInputFieldList[i].text;
        }
        Debug.Log("quiz ====> " + quiz);
        Debug.Log("answer 1 ====> " + exampleList[0]);
        Debug.Log("answer 2 ====> " + exampleList[1]);
        Debug.Log("answer 3 ====> " + exampleList[2]);
        Debug.Log("answer 4 ====> " + exampleList[3]);

        // The OFF overlay stays on if the quiz or any answer is empty. The loop clears it for each
        // filled answer but stops at the first empty one and sets it again, so it ends hidden only
        // when all four answers are filled.
        if (string.IsNullOrEmpty(quiz)) {
            Suggest_OK_Button_OFF.SetActive(true);
        } else {
            for (int i = 0; i < exampleList.Length; i++) {
                if (string.IsNullOrEmpty(exampleList[i])) {
                    Suggest_OK_Button_OFF.SetActive(true);
                    break;
                } else {
                    Suggest_OK_Button_OFF.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Going back from the suggest category panel refetches the totals, and the main panel
    /// reappears only when that request succeeds.
    /// </summary>
    public void Back_SuggestCategoryPanel() {
        Request_QuizLab();
        SuggestCategoryPanel.SetActive(false);
    }

    /// <summary>
    /// Asks for confirmation first, because leaving the suggest panel loses what was typed. The
    /// panels switch only in the popup callback.
    /// </summary>
    public void Back_SuggestQuizPanel() {
        PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("quizlab.suggestBack"), false, POPUP_TYPE.OK_CLOSE, delegate () {
            SuggestCategoryPanel.SetActive(true);
            SuggestQuizPanel.SetActive(false);
        });
    }

    public void Back_EvaluateQuizPanel() {
        Request_QuizLab();
        EvaluateCategoryPanel.SetActive(false);
    }

    /// <summary>
    /// Shows the OFF overlay at once so the quiz cannot be sent twice while the POST is pending. On
    /// OK, the popup callback closes the panel and refetches the totals. On SLANG, the overlay
    /// stays until an edit passes OnEndEdit's checks again. Any other result leaves it on.
    /// </summary>
    public void OK_SuggestQuizButton() {
        Suggest_OK_Button_OFF.SetActive(true);

        REQ_QuizLabSuggest msg = new REQ_QuizLabSuggest();
        msg.category = ChoiceCategory;
        msg.locale = ChoiceLanguage;
        msg.quiz = quiz;
        for (int i = 0; i < exampleList.Length; i++) {
            msg.exampleList.Add(exampleList[i]);
        }

        MasterAgent.Instance.HttpPostSend<RES_QuizLabSuggest>("quizlab/suggest", msg, delegate (RES_QuizLabSuggest res, int code) {
            if (code == 200) {
                if(res.userId == UserInfo.userId) {
                    if(res.result  == "OK") {
                        PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("quizlab.successSuggest"), false, POPUP_TYPE.OK_ONLY, delegate () {
                            SuggestQuizPanel.SetActive(false);
                            Request_QuizLab();
                        });
                    }
                    //Slang Filter
                    else if(res.result == "SLANG") {
                        PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.slang"), false, POPUP_TYPE.OK_ONLY, delegate () {
                            Suggest_OK_Button_OFF.SetActive(true);
                        });
                    }
                }
            }
        });
    }
}
