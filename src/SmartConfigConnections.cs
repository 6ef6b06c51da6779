/*
 * Talks to remote configuration, account and leaderboard web services through WWW form posts, and
 * keeps user and timing settings in PlayerPrefs. Most request coroutines start a CallTimer
 * watchdog beside the request, then sort the reply with CallResultValidator into success, server
 * error or no connection and update game state from that. When the service fails or times out,
 * config calls apply the locally saved config from JsonReader.LoadConf and set GameLoader.wsCall.
 * Leaderboard requests are throttled: RequestLeaderboard sends only while isLbAvailable is true,
 * and Update counts timerRequestLB down to reopen it. Awake must run first, because it fetches the
 * sibling LeaderBoardManager, JsonReader and EditableValues and sets the static instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using SimpleJSON;


public class SmartConfigConnections:MonoBehaviour {
    
        /// <summary>
        /// These are the result tags returned by CallResultValidator, and every response handler
        /// compares against them; their values only need to be distinct.
        /// </summary>
        private string callNoInternet = "CallNoInternet";
        private string callError = "CallError";
        private string callSucess = "CallSucess";
        private string login = "YOUR_LOGIN";
        private string pass = "YOUR_PASSWORD";
        private bool prov = true;
        public static string urlCurrentUserDRASAREX;
        public static string urlBaseUserDRASAREXDev = "http://users-dev.example/accounts/";
        public static string urlBaseUserDVEPP = "http://users-pp.example/";
        public static string urlBaseUserDRASAREXProd = "https://users.example/";
        public static string urlInscription;

        public static string urlSmartConfDev = "http://smartconfig-dev.example/";
        public static string urlSmartConfPP = "http://smartconfig-pp.example/";
        public static string urlSmartConfProd = "https://smartconfig.example/";
        public static string urlCurrentSmartConf = urlSmartConfPP;
        public static string urlScoreSet;
        public static string urlGetConfig;
        public static string urlLBGet;


        //Propriété enregistré lors d'un second openning
        public string idPlayer { get { return PlayerPrefs.GetString("idPlayer", "-1"); } set { PlayerPrefs.SetString("idPlayer", value); } }
        /// <summary>
        /// Sent as the facebook field of leaderboard requests when connected to Facebook this
        /// session; the default is "-1".
        /// </summary>
        public static string friendList { get { return PlayerPrefs.GetString("friendList", "-1"); } set { PlayerPrefs.SetString("friendList", value); } }
  
        public static int isScoreWithFb
        {
            get { return PlayerPrefs.GetInt("isScoreWithFb", 0); }
            set { PlayerPrefs.SetInt("isScoreWithFb", value); }
        }

        public static int isUserDrasarexWithFb
        {
            get { return PlayerPrefs.GetInt("isUserDrasarexWithFb", 0); }
            set { PlayerPrefs.SetInt("isUserDrasarexWithFb", value); }
        }

        public string namePlayer { get { return PlayerPrefs.GetString("namePlayer", "-1"); } set { PlayerPrefs.SetString("namePlayer", value); } }
        /// <summary>
        /// Reads -1 until it is written; it is set to 1 once an account is created or an existing
        /// one is adopted.
        /// </summary>
        public static int isSubscribe { get { return PlayerPrefs.GetInt("isSubscribe", -1); } set { PlayerPrefs.SetInt("isSubscribe", value); } }
        /// <summary>
        /// GetConfig sends versionConfig; both defaults apply until something writes these keys.
        /// </summary>
        public static string versionConfig { get { return PlayerPrefs.GetString("versionConfig", "1.0.3"); } set { PlayerPrefs.SetString("versionConfig", value); } }
        public static string previousVersion { get { return PlayerPrefs.GetString("previousVersion", "1.0.2"); } set { PlayerPrefs.SetString("previousVersion", value); } }

        //Propriété enregistrée lors d'un premier openning
        public float timerFastCall { get { return PlayerPrefs.GetFloat("timerFastCall", 3f); } set { PlayerPrefs.SetFloat("timerFastCall", value); } }
        /// <summary>
        /// These are the CallTimer timeouts in seconds. timerFastCall (default 3) covers score, old
        /// rank, date and account-update calls. timerSlowCall (default 6) covers config calls and
        /// account creation, and POSTLB uses it for its own timeout.
        /// </summary>
        public float timerSlowCall { get { return PlayerPrefs.GetFloat("timerSlowCall", 6f); } set { PlayerPrefs.SetFloat("timerSlowCall", value); } }
        /// <summary>
        /// Cooldown between leaderboard sends; timerRequestLB is reloaded from it on each send and
        /// counts down in Update.
        /// </summary>
        public float timerRequestLBSave { get { return PlayerPrefs.GetFloat("timerRequestLBSave", 5f); } set { PlayerPrefs.SetFloat("timerRequestLBSave", value); } }
        public float timerRequestLB;

        //Boolean controllant l'activité du Smart Config
        public static bool isLbRunning = false;
        /// <summary>
        /// isLbAvailable gates RequestLeaderboard. isLbRunning is true from a send until POSTLB
        /// finishes or times out.
        /// </summary>
        public static bool isLbAvailable = true;



        //Managers liés au smart Config
        public LeaderBoardManager lbManager;
        /// <summary>
        /// Awake assigns these from components on the same GameObject, replacing any Inspector
        /// values.
        /// </summary>
        public JsonReader jsonR;
        public EditableValues eValues;

        //Textes liés au Smart Config
        public Text countDown;
        public Text errorLeaderboard;

        //the public accessor
        public static SmartConfigConnections instance = null;


        #region edit count down week

        /// <summary>
        /// Shows the time left until the weekly reset in the largest non-zero unit, tinting the
        /// label from white through orange to red as the unit shrinks. Both strings go through
        /// Convert.ToDateTime with the current culture, which throws on text it cannot parse.
        /// Example: with a span of 2 days 5 hours it shows "2" and the days label. With 5 hours
        /// left and a server hour of 19, the hour branch shows 24 - 19 = 5. A zero or negative span
        /// matches no branch, so the text stays unchanged.
        /// </summary>
        public void EditCountDownWeekly(string serverDate, string resetDate)
        {

            DateTime serverTime = Convert.ToDateTime(serverDate);

            DateTime resetTime = Convert.ToDateTime(resetDate);

            TimeSpan span = resetTime - serverTime;
            if (span.Days > 0)
            {
                //c'est l'include de days en dur (plus facile)
                countDown.text = span.Days.ToString() + " " + jsonR.ChooseText("WeeklyPage_Txt_CountDownLabelDays");
                countDown.color = new Color(1f,1f,1f,1f); 
            }
            else if (span.Hours > 0)
            {
                countDown.text = (24 - serverTime.Hour).ToString() + " " + jsonR.ChooseText("WeeklyPage_Txt_CountDownLabelHours");
                countDown.color = new Color(0.81f, 0.55f, 0f, 1f);
            }
            else if (span.Minutes > 0)
            {
                countDown.text = (60-serverTime.Minute).ToString() + " " + jsonR.ChooseText("WeeklyPage_Txt_CountDownLabelMinutes");
                countDown.color = new Color(0.9f, 0.25f, 0f, 1f);
            }
            else if (span.Seconds > 0)
            {
                countDown.text = (60 - serverTime.Second).ToString() + " " + jsonR.ChooseText("WeeklyPage_Txt_CountDownLabelSecond");
                countDown.color = new Color(1, 0f, 0f, 1f); 
            }

        }
        #endregion

        #region API CALL UTILISÉES EN BOUCLE


        //Interface entre le page des leaderboard et les savScores (vérifie le timer d'appel)
        public void RequestLeaderboard()
        {
            // Clears any earlier error, then sends only if the cooldown has elapsed; otherwise the
            // call does nothing more.
            errorLeaderboard.text = string.Empty;
            if (isLbAvailable)
            {
                // GetLeaderboard only starts a coroutine, so these flags are set before any reply
                // arrives.
                GetLeaderboard();
                isLbAvailable = false;
                isLbRunning = true;
                timerRequestLB = timerRequestLBSave;
            }
        }

        public void PushScore(int score, bool editIdFb = false)
        {
            // Scores go out only once an account id exists; "-1" is the default that means none.
            if (idPlayer != "-1") {
                StartCoroutine(SendScore(score, editIdFb)); 
            } 
        }

        //------------------
        #endregion

        #region Update ASAP for Lb Calling

        void Update()
        {
            // The cooldown only runs while requests are blocked. At zero, requests reopen and the
            // timer is parked at 10, which the next send overwrites. POSTLB sets it to 0 on a
            // failed reply so a retry opens on the next frame.
            if (!isLbAvailable)
            {
                timerRequestLB -= Time.deltaTime;

                if (timerRequestLB <= 0)
                {
                    isLbAvailable = true;
                    timerRequestLB = 10;

                }
            }
        }

        #endregion


        /// <summary>
        /// Caches the sibling components and publishes this object as instance; a later
        /// SmartConfigConnections would replace it.
        /// </summary>
        void Awake()
        {
            lbManager = GetComponent<LeaderBoardManager>();
            jsonR = GetComponent<JsonReader>();
            eValues = GetComponent<EditableValues>();
            timerRequestLB = timerRequestLBSave;
            
            instance = this;
        }

        #region instanciation smart Config

        //instanciation des configs recupérées avec timers
        public IEnumerator GetConfig(string currentVersion)
        {
            // Posts the application id, the stored versionConfig and the service credentials to
            // the configuration endpoint as form fields.
            urlGetConfig = urlSmartConfProd + "configuration/getall?";

            Dictionary<string, string> postParam = new Dictionary<string, string>();
            postParam.Add("application_id", "1");
            postParam.Add("version", versionConfig);
            postParam.Add("login", login);
            postParam.Add("pass", pass);

            WWWForm form = new WWWForm();

            foreach (KeyValuePair<string, string> post_arg in postParam)
            {
                form.AddField(post_arg.Key, post_arg.Value);
            }

            WWW wwwGetConfig = new WWW(urlGetConfig, form);

            // The watchdog runs alongside this coroutine. If timerSlowCall seconds pass first, it
            // disposes the request and loads the saved config itself.
            StartCoroutine(CallTimer(wwwGetConfig, timerSlowCall, true));

            // Resumes once Unity reports the request as done.
            yield return wwwGetConfig;

            string callResult = CallResultValidator(wwwGetConfig);
            if (callResult == callSucess)
            {
                EditableValues.EditConfig(wwwGetConfig.text);
            }
            // After a timeout CallTimer has already applied the saved config (and set wsCall).
            else if (callResult == callError && !GameLoader.wsCall)
            {
                // Error and no-connection replies are handled alike: the saved config from
                // JsonReader.LoadConf is applied with the true flag.
                GameLoader.wsCall = true;
                EditableValues.EditConfig(JsonReader.LoadConf(), true);
            }
            else if (callResult == callNoInternet && !GameLoader.wsCall)
            {
                GameLoader.wsCall = true;
                EditableValues.EditConfig(JsonReader.LoadConf(), true);
            }
        }

        /// <summary>
        /// Polls once per frame against unscaled real time, so a changed timeScale does not stretch
        /// the timeout. It ends silently when the request completes. Past the limit it disposes the
        /// request and, for config calls, sets wsCall and applies the saved config. Example: with
        /// timer 6, a request still pending after 6.02 s is killed on that frame.
        /// </summary>
        public IEnumerator CallTimer(WWW call, float timer, bool isConfigCall = false)
        {

            float startTime = Time.realtimeSinceStartup;

            while (!call.isDone)
            {
                if (Time.realtimeSinceStartup - startTime >= timer)
                {
                    Debug.LogWarning("requete killed");
                    call.Dispose();
                    if(isConfigCall){
                        Debug.Log("BRAAAH");
                        GameLoader.wsCall = true;
                        EditableValues.EditConfig(JsonReader.LoadConf(), true);

                    }
          
             
                    yield break;

                }
                yield return null;
            }
        }

        /// <summary>
        /// Sorts a finished request into one of three results. No bytes downloaded means no
        /// connection. A JSON body whose error field is "0" means success. Anything else, including
        /// unparseable JSON or an exception while reading the request, is a server error. Example:
        /// {"error":"1"} gives callError, and an empty body gives callNoInternet.
        /// </summary>
        public string CallResultValidator(WWW call)
        {
            try
            {
                if (call.bytesDownloaded != 0)
                {
                    try
                    {
                        var N = JSON.Parse(call.text);

                        if (N["error"].Value == "0")
                        {

                            return callSucess;
                        }
                        else
                        {

                            return callError;
                        }
                    }
                    catch
                    {

                        return callError;
                    }
                }
                else
                {
                    return callNoInternet;
                }
            }
            catch
            {
                return callError;
            }
        }

        //Mise a joru du user quand il a enregistré ses données via un compte facebook mais qu'il n'avait pas de compte user DRASAREX associé


        void UpdateUserWhenAllreadyExist(string id)
        {
            // Adopts an account id recovered from a create-account error. It stores the id as
            // idPlayer with the pending name, marks the user subscribed and resends the saved high
            // score under that id.
            if (FBManager.connectedToFbThisSession)
            {
                PlayerInfo.isSubscribeWithFbData = 1;
            }
            idPlayer = id;
            namePlayer = PlayerInfo.userDrasarexName;
            if (!FBManager.connectedToFbThisSession)
            {
                GameLoader.playerInfo.mmNameLabel.text = namePlayer;
            }
            isSubscribe = 1;
            StartCoroutine(SendScore(PlayerPrefs.GetInt("HighScores_score"), false));
        }

        public IEnumerator GetOldConfig(string wantedVersion)
        {
            // Unlike GetConfig, this puts the application id and version in the query string and
            // sends wanted_version in the form. On failure it only sets wsCall and loads no local
            // config here, though the watchdog still loads it on a timeout.
            urlGetConfig = urlSmartConfProd + "configuration/getall?application_id=1&version=" + wantedVersion;

            Dictionary<string, string> postParam = new Dictionary<string, string>();
            postParam.Add("wanted_version", wantedVersion);
            postParam.Add("login", login);
            postParam.Add("pass", pass);

            WWWForm form = new WWWForm();

            foreach (KeyValuePair<string, string> post_arg in postParam)
            {
                form.AddField(post_arg.Key, post_arg.Value);
            }

            WWW wwwGetConfig = new WWW(urlGetConfig, form);

            StartCoroutine(CallTimer(wwwGetConfig, timerSlowCall, true));
            yield return wwwGetConfig;

            string callResult = CallResultValidator(wwwGetConfig);
            if (callResult == callSucess)
            {
                EditableValues.EditConfig(wwwGetConfig.text);
            }
            else if (callResult == callError)
            {
                GameLoader.wsCall = true;
            }
            else if (callResult == callNoInternet)
            {
                GameLoader.wsCall = true;
            }
        }

        #endregion

        #region SCORES + TLB
        public IEnumerator SendScore(int scoreValue, bool editIdFb=false)
        {
            // The fragments join to {"0":"1","1":"2"}, which PlayerInfo.SerializeFBData converts
            // before it is sent; with editIdFb only the first pair is kept.
            string lbArray1 = "\"" + 0 + "\"" + ":" + "\"" + 1 + "\"";
            string lbArray2 = "\"" + 1 + "\"" + ":" + "\"" + 2 + "\"";
            string lbArrayConfigLocal = PlayerInfo.SerializeFBData("{" + lbArray1 + "," + lbArray2 + "}");
            if (editIdFb)
            {
                lbArrayConfigLocal = PlayerInfo.SerializeFBData("{" + lbArray1 + "}");
            }
            //POUR SMART CONFIG: "a:2:{s:1:\"0\";s:1:\"1\";s:1:\"1\";s:1:\"2\";}"
            urlScoreSet = urlSmartConfProd + "score/set?";


            Dictionary<string, string> postParam = new Dictionary<string, string>();
            postParam.Add("user_id", idPlayer);
            postParam.Add("nickname", namePlayer);
            postParam.Add("score", scoreValue.ToString());
            postParam.Add("leaderboard", lbArrayConfigLocal);
            postParam.Add("login", login);
            postParam.Add("pass", pass);
            if (FBManager.connectedToFbThisSession)
            {
                postParam.Add("facebook_id", FB.UserId);
            }

            WWWForm form = new WWWForm();

            foreach (KeyValuePair<string, string> post_arg in postParam)
            {
                form.AddField(post_arg.Key, post_arg.Value);
            }

            WWW www = new WWW(urlScoreSet, form);
            StartCoroutine(CallTimer(www, timerFastCall, false));

            // The reply is not inspected, so a failed or timed-out submission is dropped without a
            // retry.
            yield return www;
        }

        public void GetLeaderboard()
        {
            string lbArray1 = "\"" + 0 + "\"" + ":" + "\"" + 1 + "\"";
            string lbArray2 = "\"" + 1 + "\"" + ":" + "\"" + 2 + "\"";
            string lbArrayConfigLocal = "{" + lbArray1 + "," + lbArray2 + "}";
            string lbArrayConfigLocalSerializ = PlayerInfo.SerializeFBData(lbArrayConfigLocal);
            urlLBGet = urlSmartConfProd + "leaderboard/getrank?";
            Dictionary<string, string> postParam = new Dictionary<string, string>();
            // Picks one of four request shapes from two facts: whether an account id exists and
            // whether Facebook is connected. With an id, user_id and the serialized list are sent;
            // without one, a fixed preserialized list is sent instead. A Facebook session adds the
            // stored friendList and asks POSTLB to also fill the friends board with "1,2,fb".
            if (idPlayer != "-1" && !FBManager.connectedToFbThisSession)
            {
                postParam.Add("user_id", idPlayer);
                postParam.Add("leaderboard", lbArrayConfigLocalSerializ);
                postParam.Add("login", login);
                postParam.Add("pass", pass);
                StartCoroutine(POSTLB(urlLBGet, postParam, "1,2"));
            }
            else if (idPlayer != "-1" && FBManager.connectedToFbThisSession)
            {
                postParam.Add("user_id", idPlayer);
                postParam.Add("leaderboard", lbArrayConfigLocalSerializ);
                postParam.Add("login", login);
                postParam.Add("pass", pass);
                postParam.Add("facebook", friendList);
               
                StartCoroutine(POSTLB(urlLBGet, postParam, "1,2,fb"));
            }
            else if (idPlayer == "-1" && !FBManager.connectedToFbThisSession)
            {
                postParam.Add("leaderboard", "a:2:{s:1:\"0\";s:1:\"1\";s:1:\"1\";s:1:\"2\";}");
                postParam.Add("login", login);
                postParam.Add("pass", pass);
                StartCoroutine(POSTLB(urlLBGet, postParam, "1,2"));
            }
            else if (idPlayer == "-1" && FBManager.connectedToFbThisSession)
            {
                postParam.Add("leaderboard", "a:2:{s:1:\"0\";s:1:\"1\";s:1:\"1\";s:1:\"2\";}");
                postParam.Add("login", login);
                postParam.Add("pass", pass);
                postParam.Add("facebook", friendList);
                StartCoroutine(POSTLB(urlLBGet, postParam, "1,2,fb"));
            }
 
        }

        /// <summary>
        /// Runs its own per-frame timeout instead of CallTimer, counting timerSlowCall down by
        /// Time.deltaTime. On timeout it shows the no-internet message and hides the loader, but it
        /// does not reset the cooldown.
        /// </summary>
        public IEnumerator POSTLB(string url, Dictionary<string, string> post, string idLb)
        {
            WWWForm form = new WWWForm();

            foreach (KeyValuePair<string, string> post_arg in post)
            {
                form.AddField(post_arg.Key, post_arg.Value);
            }

            WWW www = new WWW(url, form);

            float time = timerSlowCall;

            while (!www.isDone)
            {
                time -= Time.deltaTime;

                if (time <= 0)
                {
                    www.Dispose();

                    isLbRunning = false;
                    errorLeaderboard.gameObject.SetActive(true);
                    errorLeaderboard.text = jsonR.ChooseText("Error_NoInternetLeaderboard");
                    lbManager.loaderPanel.SetActive(false);
                    yield break;
                }
                yield return null;
            }

            yield return www;


            isLbRunning = false;
            string callResult = CallResultValidator(www);
            if (callResult == callSucess)
            {
                errorLeaderboard.gameObject.SetActive(false);
                var N = JSON.Parse(www.text);
                eValues.lBManager.ResetColorPlayers();
                // The countdown uses the server and end dates of entry "2" in the reply.
                EditCountDownWeekly(N["data"]["2"]["server_date"], N["data"]["2"]["end_date"]);
                lbManager.ResetLbPosition();
                // idLb is matched by substring, so "1,2,fb" fills both ranked boards and the
                // Facebook board.
                if (idLb.Contains("1"))
                {
                    eValues.EditLeaderBoard(www.text, idPlayer, "1");
                }
                if (idLb.Contains("2"))
                {
                    eValues.EditLeaderBoard(www.text, idPlayer, "2");
                }
                if (idLb.Contains("fb"))
                {
                    eValues.EditFacebookLeaderBoard(www.text, idPlayer);
                }
            }
            else if (callResult == callError)
            {

                errorLeaderboard.gameObject.SetActive(true);
                errorLeaderboard.text = jsonR.ChooseText("Error_SmartConfigLeaderboard");
                lbManager.loaderPanel.SetActive(false);
                // Zeroing the timer lets Update reopen requests on the next frame, so the user can
                // retry at once.
                timerRequestLB = 0;
            }
            else if (callResult == callNoInternet)
            {
                timerRequestLB = 0;
                errorLeaderboard.gameObject.SetActive(true);
                errorLeaderboard.text = jsonR.ChooseText("Error_NoInternetLeaderboard");
                lbManager.loaderPanel.SetActive(false);
            }
        }


        /******* OLD RANK CALL ********/
        public void GetOldRank()
        {
            // Requests the player's previous rank on a single fixed leaderboard. On success the
            // reply goes to WeeklyRewards.GiveWeeklyReward; failures are ignored, so the user is
            // not blocked.
            string url = urlSmartConfProd + "score/getOldRank?";


            Dictionary<string, string> postParam = new Dictionary<string, string>();
            postParam.Add("user_id", idPlayer);
            postParam.Add("leaderboard", "a:1:{s:1:\"0\";s:1:\"2\";}");
            postParam.Add("login", login);
            postParam.Add("pass", pass);
            StartCoroutine(PostOldRank(url, postParam));
        }

        public IEnumerator PostOldRank(string url, Dictionary<string, string> post)
        {
            WWWForm form = new WWWForm();

            foreach (KeyValuePair<string, string> post_arg in post)
            {
                form.AddField(post_arg.Key, post_arg.Value);
            }
            WWW www = new WWW(url, form);
            StartCoroutine(CallTimer(www, timerFastCall, false));

            yield return www;

            string callResult = CallResultValidator(www);
            if (callResult == callSucess)
            {
                WeeklyRewards.GiveWeeklyReward(www.text);
            }
            else if (callResult == callError)
            {

            }
            else if (callResult == callNoInternet)
            {

                //nothing ce requet ne bloque pas l'user.
            }
        }


        #endregion

        #region gift heures DAY 
        //gestion du temps server pour cadeaux journaliers
        public IEnumerator GetDateTime()
        {
            // Fetches the server date with a GET request and stores it in
            // DailyGiftManager.timeServer, then asks DailyGiftManager to check the last daily
            // gift. If the call fails, that check is not started from here.
            string urlTime = urlSmartConfProd + "Gift/getDate";

            WWW wwwTime = new WWW(urlTime);

            StartCoroutine(CallTimer(wwwTime, timerFastCall, false));

            yield return wwwTime;

            string callResult = CallResultValidator(wwwTime);
            if (callResult == callSucess)
            {

                var N = JSON.Parse(wwwTime.text);
                DailyGiftManager.timeServer = N["data"]["date"];
                DailyGiftManager.instance.CheckPlayerLastDailyGift();

            }
            else if (callResult == callError)
            {

            }
            else if (callResult == callNoInternet)
            {

                //nothing ce requet ne bloque pas l'user.
            }
        }
        #endregion

        #region CALL USER DRASAREX

        public void UpdateUserDrasarex()
        {
            // Links the current account to the Facebook profile by posting the ids, email and
            // PlayerInfo.fbData to the account update endpoint. Only a success reply sets
            // isSubscribeWithFbData.
            urlInscription = urlBaseUserDRASAREXProd + "account/update?";

            Dictionary<string, string> postParam = new Dictionary<string, string>();
            postParam.Add("user_id", idPlayer);
            postParam.Add("facebook_id", FB.UserId);
            postParam.Add("service_id", PlayerInfo.serviceId);
            postParam.Add("facebook_email", FBManager.fbMail);
            postParam.Add("extradata", PlayerInfo.fbData);
            PostUpdateUserDrasarex(urlInscription, postParam);
        }

        public void PostUpdateUserDrasarex(string url, Dictionary<string, string> post)
        {
            WWWForm form = new WWWForm();
            foreach (KeyValuePair<string, string> post_arg in post)
            {
                form.AddField(post_arg.Key, post_arg.Value);
            }
            WWW www = new WWW(url, form);

            StartCoroutine(RetourServeurUpdate(www));
        }

        private IEnumerator RetourServeurUpdate(WWW www)
        {
            StartCoroutine(CallTimer(www, timerFastCall, false));

            yield return www;
            string callResult = CallResultValidator(www);
            if (callResult == callSucess)
            {
                PlayerInfo.isSubscribeWithFbData = 1;
            }
            else if (callResult == callError)
            {
            }
            else if (callResult == callNoInternet)
            {
            }
        }

        /******* CREATION DE COMPTE DRASAREX SMART CONFIG ********/
        //ANONYME
        public void CreateUserDrasarex(string nickname, string email)
        {
            // Anonymous creation sends only nickname and email; RetourServeurInscription handles
            // the reply.
            urlInscription = urlBaseUserDRASAREXProd + "account/create?";


            Dictionary<string, string> postParam = new Dictionary<string, string>();
            postParam.Add("nickname", nickname);
            postParam.Add("email", email);

            POST(urlInscription, postParam);
        }

        //ACCOUNT VIA FBL
        public void CreateUserDrasarexViaFB(string nickname, string email, string fbId, string serviceId, string fbEmail, string fbData)
        {
            urlInscription = urlBaseUserDRASAREXProd + "account/create?";

            Dictionary<string, string> postParam = new Dictionary<string, string>();
            postParam.Add("nickname", nickname);
            postParam.Add("email", email);
            postParam.Add("facebook_id", fbId);
            postParam.Add("service_id", serviceId);
            postParam.Add("facebook_email", fbEmail);
            postParam.Add("extradata", fbData);

            foreach (KeyValuePair<string, string> post_arg in postParam)
            {
            Debug.Log(post_arg.Key + " a " + post_arg.Value);
            }

            POST(urlInscription, postParam);
        }

        /// <summary>
        /// Both create calls share this: it builds the form and passes the request to
        /// RetourServeurInscription.
        /// </summary>
        public void POST(string url, Dictionary<string, string> post)
        {
            WWWForm form = new WWWForm();
            foreach (KeyValuePair<string, string> post_arg in post)
            {
                form.AddField(post_arg.Key, post_arg.Value);
            }
            WWW www = new WWW(url, form);


            StartCoroutine(RetourServeurInscription(www));
        }
        private IEnumerator RetourServeurInscription(WWW www)
        {
            StartCoroutine(CallTimer(www, timerSlowCall, false));

            yield return www;
            string callResult = CallResultValidator(www);
            if (callResult == callSucess)
            {
                // On success it stores the new user_id and the pending name, updates the menu
                // label when isFirstLoginFb is 0 and resends the saved high score.
                var N = JSON.Parse(www.text);

                if (FBManager.connectedToFbThisSession)
                {
                    PlayerInfo.isSubscribeWithFbData = 1;
                }
                idPlayer = N["data"]["user_id"];
                namePlayer = PlayerInfo.userDrasarexName;
                if (FBManager.isFirstLoginFb == 0)
                {
                    GameLoader.playerInfo.mmNameLabel.text = namePlayer;
                }
                isSubscribe = 1;
                StartCoroutine(SendScore(PlayerPrefs.GetInt("HighScores_score"), false));
            }
            else if (callResult == callError)
            {
                try
                {
                    var N = JSON.Parse(www.text);
                    if (N["error"].Value == "1")
                    {
                        // An error of "1" is treated as an existing account. The text after the
                        // first "service_id " marker is scanned for its first run of digits, and
                        // that number goes to UpdateUserWhenAllreadyExist. Example: "service_id 42
                        // exists" yields 42. Any exception, such as a missing marker, is
                        // swallowed.
                        string[] errorResult = www.text.Split(new string[] { "service_id " }, StringSplitOptions.None);
                        string id = Regex.Match(errorResult[1], @"\d+").Value;
                        UpdateUserWhenAllreadyExist(id);
                    }
                }
                catch
                {
                }
            }
            else if (callResult == callNoInternet)
            {

            }
        }
        #endregion

        //Simulateur de fin de semaine
        public void ResetWeeklyOnClick()
        {
            StartCoroutine(ResetWeekly());
        }

        IEnumerator ResetWeekly()
        {
            // Calls the leaderboard check endpoint directly, without a watchdog, and ignores the
            // reply.
            string urlResetWeekly = urlSmartConfProd + "cron/checkLeaderboards";
            
            WWW wwwResetWeekly = new WWW(urlResetWeekly);
   
            yield return wwwResetWeekly;
        }
    }
