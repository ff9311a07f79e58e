using System;
using System.Collections.Generic;
using SimpleJSON;
using UniPlug;
using UnityEngine;

/// <summary>
/// The game server's web requests. Each request is a form POST to the server address (field "cmd"
/// names the request) sent through CWeb; the JSON reply carries "retCode" (1 is success) and
/// updates BP2NetUser, BP2NetFriends or baseData before the BP2NetResponseHandler slot and the
/// caller's callback are called, on the main thread.
/// </summary>
public class BP2Net : MonoBehaviour
{
    public enum ERRORCODE
    {
        NONE = 1,
        FAIL = -1,
        NOT_ENOUGH_GOLD = -2,
        NOT_ENOUGH_JEWEL = -3,
        NOT_ENOUGH_LARVA = -4,
        INVALID_USER = -5,
        LOCKED_MINIPET_SLOT = -13,
        NOT_OWNED_MINIPET = -21,
        MOUNTED_MINIPET = -48,
        FRIEND_REQUEST_RECEIVED = -51,
        NICKNAME_EXISTS = -64,
        COUPON_USED = -80,
        COUPON_INVALID = -81,
        SPECIAL_RANKING_NO_JOIN = -90,
        NETWORK_ERROR = -1000
    }

    /// <summary>
    /// The default server address; ROBIN_SERVER_URL replaces it, and ROBIN_SERVER_URL_n replaces
    /// that for the server n chosen in the hidden menu.
    /// </summary>
    public const string DEFAULT_SERVER_URL = "http://127.0.0.1:18780/";

    private static BP2Net _instance;
    public static BP2Net Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(BP2Net)) as BP2Net;
                if (!_instance)
                {
                    _instance = new GameObject("BP2Net").AddComponent<BP2Net>();
                    DontDestroyOnLoad(_instance);
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Keeps the prices the payment platform gives in BP2NetUser.productDictionary.
    /// </summary>
    public class onProductInfo : HSPPayment.HSPRequestProductInfosCB
    {
        public void OnProductInfosReceive(List<HSPPayment.HSPProductInfo> productInfos, HSPResult result)
        {
            if (!result.IsSuccess())
            {
                return;
            }
            foreach (HSPPayment.HSPProductInfo info in productInfos)
            {
                BP2NetUser.Instance.productDictionary[info.GetProductID()] = new BP2NetUser.ProductInfo { ProductCost = info.GetPrice(), ProductCurrencyCode = info.GetCurrencyCode() };
            }
        }
    }

    public JSONNode baseData = new JSONClass();
    public JSONNode specialMatchInfo = new JSONClass();

    private string m_serverUrl;
    private string m_token;
    public string liveServerIp;
    public int liveServerPort;

    private BP2NetResponseHandler handler
    {
        get { return BP2NetResponseHandler.Instance; }
    }

    public string serverUrl
    {
        get
        {
            if (m_serverUrl == null)
            {
                string chosen = Environment.GetEnvironmentVariable("ROBIN_SERVER_URL_" + (CSaveData.load() ?? new JSONClass())["hiddenCommand"]["server"].AsInt);
                string url = string.IsNullOrEmpty(chosen) ? Environment.GetEnvironmentVariable("ROBIN_SERVER_URL") : chosen;
                m_serverUrl = string.IsNullOrEmpty(url) ? DEFAULT_SERVER_URL : url;
            }
            return m_serverUrl;
        }
    }

    /// <summary>
    /// Sends one request; reply gets the return code and the parsed reply (null when the request
    /// failed, which gives NETWORK_ERROR).
    /// </summary>
    private void Request(string cmd, WWWForm form, Action<int, JSONNode> reply)
    {
        form.AddField("cmd", cmd);
        if (m_token != null)
        {
            form.AddField("userIdx", BP2NetUser.Instance.userIdxString);
            form.AddField("token", m_token);
        }
        CUniPlug.Instance.web.enq(serverUrl, form, (success, text) =>
        {
            JSONNode node = null;
            if (success)
            {
                try
                {
                    node = JSON.Parse(text);
                }
                catch (Exception)
                {
                    CUniPlug.DebugLog(cmd + " : bad reply " + text);
                }
            }
            reply(node == null ? (int)ERRORCODE.NETWORK_ERROR : node["retCode"].AsInt, node);
        });
    }

    private void Request(string cmd, Action<int, JSONNode> reply)
    {
        Request(cmd, new WWWForm(), reply);
    }

    private static string Join<T>(IEnumerable<T> values)
    {
        return string.Join(",", values);
    }

    #region Login

    /// <summary>
    /// Picks the server (hidden menu choice) and the login type saved by the social settings (0,
    /// the guest login, when none was saved), then reports loginReady.
    /// </summary>
    public void ReadyLogin()
    {
        m_serverUrl = null;
        m_token = null;
        BP2NetUser.Instance.loadOptions();
        CUniPlug.DebugLog("server " + serverUrl + " login type " + CSaveData.data["logintype"].AsInt);
        if (handler.loginReady != null)
        {
            handler.loginReady(true);
        }
    }

    /// <summary>
    /// Records that the signed-in platform member (HSPCore) agreed to the terms by starting.
    /// </summary>
    public void TermsAgree()
    {
        WWWForm form = new WWWForm();
        form.AddField("hanoId", HSPCore.GetInstance().GetMemberNo().ToString());
        Request("terms", form, (retCode, reply) =>
        {
            if (handler.termsAgreeReady != null)
            {
                handler.termsAgreeReady(retCode);
            }
        });
    }

    /// <summary>
    /// Fetches the content packages the server lists that the cache does not hold yet.
    /// </summary>
    public void DownloadResources()
    {
        Request("resourceList", (retCode, reply) =>
        {
            if (retCode != 1)
            {
                if (handler.resourceDownloadReady != null)
                {
                    handler.resourceDownloadReady(false);
                }
                return;
            }
            List<JSONNode> missing = new List<JSONNode>();
            foreach (JSONNode resource in reply["resources"].AsArray)
            {
                if (!CCache.isCached(resource["name"], resource["version"].AsInt, resource["crc"], resource["changeTime"]))
                {
                    missing.Add(resource);
                }
            }
            StartCoroutine(Download(missing));
        });
    }

    private System.Collections.IEnumerator Download(List<JSONNode> missing)
    {
        bool success = true;
        List<byte[]> downloads = new List<byte[]>();
        foreach (JSONNode resource in missing)
        {
            WWW www = new WWW(resource["url"]);
            yield return www;
            success &= string.IsNullOrEmpty(www.error);
            downloads.Add(www.bytes);
        }
        if (success && missing.Count > 0)
        {
            CCache.startUnzip(missing.Count, (result, element) => success &= result);
            for (int i = 0; i < missing.Count; i++)
            {
                success &= CCache.write(missing[i]["name"], missing[i]["version"].AsInt, missing[i]["crc"], missing[i]["changeTime"], downloads[i]);
            }
            CCache.enqFinish();
            yield return StartCoroutine(CCache.isUnzipDone());
        }
        if (handler.resourceDownloadReady != null)
        {
            handler.resourceDownloadReady(success);
        }
    }

    /// <summary>
    /// Signs the platform member (HSPCore) in to the game server with the saved login type; a
    /// new member gets a new player.
    /// </summary>
    public void SnsLogin()
    {
        WWWForm form = new WWWForm();
        form.AddField("hanoId", HSPCore.GetInstance().GetMemberNo().ToString());
        form.AddField("loginType", CSaveData.data["logintype"].AsInt);
        Request("snsLogin", form, (retCode, reply) =>
        {
            if (retCode == 1)
            {
                BP2NetUser.Instance.userId = reply["hanoId"];
            }
            if (handler.snsLoginComplete != null)
            {
                handler.snsLoginComplete(retCode);
            }
        });
    }

    public void GameServerWebLogin()
    {
        WWWForm form = new WWWForm();
        form.AddField("hanoId", BP2NetUser.Instance.userId);
        Request("login", form, (retCode, reply) =>
        {
            if (retCode == 1)
            {
                m_token = reply["token"];
                BP2NetUser.Instance.Parse(reply["user"]);
            }
            if (handler.gameServerWebLoginComplete != null)
            {
                handler.gameServerWebLoginComplete(retCode);
            }
        });
    }

    /// <summary>
    /// Gets the live server's address and connects BP2NetClient to it, which logs in on its own.
    /// </summary>
    public void RefreshServerList()
    {
        Request("serverList", (retCode, reply) =>
        {
            if (retCode == 1)
            {
                liveServerIp = reply["servers"][0]["ip"];
                liveServerPort = reply["servers"][0]["port"].AsInt;
                BP2NetClient.Instance.Connect(liveServerIp, liveServerPort, BP2NetUser.Instance.userIdx, m_token);
            }
            if (handler.refreshServerLidstComplete != null)
            {
                handler.refreshServerLidstComplete(retCode);
            }
        });
    }

    public void LoadBaseData()
    {
        Request("baseData", (retCode, reply) =>
        {
            if (retCode == 1)
            {
                baseData = reply["baseData"];
            }
            if (handler.loadBaseDataComplete != null)
            {
                handler.loadBaseDataComplete(retCode == 1);
            }
        });
    }

    /// <summary>
    /// The hidden menu's and the account settings' restart: drops the session and the live
    /// connection and goes back to the intro scene.
    /// </summary>
    private void RestartGame()
    {
        m_token = null;
        BP2NetClient.Instance.Close();
        Application.LoadLevel(CIntroSceneManager.SCENE_NAME);
    }

    public void ApplicationQuit()
    {
        BP2NetClient.Instance.Close();
        Application.Quit();
    }

    #endregion

    #region User

    public void RefreshUserData(int flag = -1, BP2NetResponseHandler.delegateCompleteWithReturnCode callback = null)
    {
        WWWForm form = new WWWForm();
        form.AddField("flag", flag);
        Request("userData", form, (retCode, reply) =>
        {
            if (retCode == 1)
            {
                BP2NetUser.Instance.Parse(reply["user"]);
            }
            if (handler.updateUserDataComplete != null)
            {
                handler.updateUserDataComplete(retCode);
            }
            if (callback != null)
            {
                callback(retCode);
            }
        });
    }

    /// <summary>
    /// Asks the server to add the larva regained since the last count.
    /// </summary>
    public void AddLarvaCountImmediate()
    {
        Request("larva", (retCode, reply) =>
        {
            if (retCode == 1)
            {
                BP2NetUser.Instance.larva = reply["larva"].AsInt;
            }
        });
    }

    public void ChangeOption(bool sendLarva, bool multiPlayInvite, bool otherPushMessage, BP2NetResponseHandler.delegateCompleteWithReturnCode callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("sendLarva", sendLarva ? 1 : 0);
        form.AddField("multiPlayInvite", multiPlayInvite ? 1 : 0);
        form.AddField("otherPush", otherPushMessage ? 1 : 0);
        Request("changeOption", form, (retCode, reply) =>
        {
            if (handler.changeOptionComplete != null)
            {
                handler.changeOptionComplete(retCode);
            }
            if (callback != null)
            {
                callback(retCode);
            }
        });
    }

    /// <summary>
    /// A change is free until the player has changed the name twice; later ones cost what
    /// static_Change_NickName says. A taken name gives NICKNAME_EXISTS and a free name to suggest.
    /// </summary>
    public void ChangeNickName(string nickName, string recommendNickName, BP2NetResponseHandler.delegateChangeNickNameComplete callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("nickName", nickName);
        form.AddField("recommend", recommendNickName ?? string.Empty);
        Request("changeNick", form, (retCode, reply) =>
        {
            if (retCode == 1)
            {
                BP2NetUser.Instance.Parse(reply["user"]);
            }
            string suggested = retCode == (int)ERRORCODE.NICKNAME_EXISTS ? (string)reply["recommendNickName"] : null;
            if (handler.changeNickNameComplete != null)
            {
                handler.changeNickNameComplete(retCode, suggested);
            }
            if (callback != null)
            {
                callback(retCode, suggested);
            }
        });
    }

    /// <summary>
    /// The reply tells whether this first link to a social login earned the reward.
    /// </summary>
    public void ChangeLoginType(HSPCore.HSPLoginType loginType, BP2NetResponseHandler.delegateCompleteWithReturnCodeAndBool callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("loginType", (int)loginType);
        Request("changeLoginType", form, (retCode, reply) =>
        {
            bool isReward = retCode == 1 && reply["isReward"].AsBool;
            if (isReward)
            {
                BP2NetUser.Instance.jewel = reply["jewel"].AsInt;
            }
            if (handler.changeLoginTypeComplete != null)
            {
                handler.changeLoginTypeComplete(retCode, isReward);
            }
            if (callback != null)
            {
                callback(retCode, isReward);
            }
        });
    }

    public void collectLogData(LogDataType type, LogDataIndex index)
    {
        WWWForm form = new WWWForm();
        form.AddField("type", (int)type);
        form.AddField("index", (int)index);
        Request("log", form, (retCode, reply) => CUniPlug.DebugLog(type + " " + index + " : " + retCode));
    }

    /// <summary>
    /// Opens the page in the browser.
    /// </summary>
    public void ShowHSPWebView(string url)
    {
        Application.OpenURL(url);
    }

    public void dropOutUser(string userIdx)
    {
        WWWForm form = new WWWForm();
        form.AddField("dropUserIdx", userIdx);
        Request("dropOut", form, (retCode, reply) => CUniPlug.DebugLog("dropOut " + userIdx + " : " + retCode));
    }

    /// <summary>
    /// Looks a player up by userIdx when it is not negative, else by memberNo: a userIdx when
    /// findType is 1, the platform member number otherwise. The reply holds the player in userBase[0].
    /// </summary>
    public void getOtherUserData(string memberNo, int userIdx, int findType, BP2NetResponseHandler.delegateCompleteWithReturnCodeAndJsonNode callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("memberNo", memberNo);
        form.AddField("otherIdx", userIdx);
        form.AddField("findType", findType);
        Request("otherUser", form, (retCode, reply) =>
        {
            if (handler.getOtherUserDataComplete != null)
            {
                handler.getOtherUserDataComplete(retCode, reply);
            }
            if (callback != null)
            {
                callback(retCode, reply);
            }
        });
    }

    public void getOtherUserData(string memberNo, int userIdx, BP2NetResponseHandler.delegateCompleteWithReturnCodeAndJsonNode callback)
    {
        getOtherUserData(memberNo, userIdx, 2, callback);
    }

    /// <summary>
    /// The profiles of the players with these platform member numbers, one per player found.
    /// </summary>
    public void getOtherUserData(List<long> memberNos, BP2NetResponseHandler.delegateCompleteWithReturnCodeAndJsonArray callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("memberNos", Join(memberNos));
        Request("otherUsers", form, (retCode, reply) =>
        {
            JSONArray profiles = retCode == 1 ? reply["profiles"].AsArray : null;
            if (handler.getOtherUserData2Complete != null)
            {
                handler.getOtherUserData2Complete(retCode, profiles);
            }
            if (callback != null)
            {
                callback(retCode, profiles);
            }
        });
    }

    public void UserCoupon(string couponCode, int type, BP2NetResponseHandler.delegateCompleteWithReturnCodeAndJsonNode callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("couponCode", couponCode);
        form.AddField("type", type);
        Request("useCoupon", form, (retCode, reply) =>
        {
            if (retCode == 1)
            {
                BP2NetUser.Instance.Parse(reply["user"]);
            }
            if (handler.useCouponComplete != null)
            {
                handler.useCouponComplete(retCode, reply);
            }
            if (callback != null)
            {
                callback(retCode, reply);
            }
        });
    }

    #endregion

    #region Play

    /// <summary>
    /// Sends the boost items the player selected (BP2NetUser.currentItem) as the item slots.
    /// </summary>
    public void ChangeItemSlot(BP2NetResponseHandler.delegateCompleteWithReturnCode callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("items", Join(BP2NetUser.Instance.currentItem));
        Request("changeItemSlot", form, (retCode, reply) =>
        {
            if (handler.changeItemSlotComplete != null)
            {
                handler.changeItemSlotComplete(retCode);
            }
            if (callback != null)
            {
                callback(retCode);
            }
        });
    }

    /// <summary>
    /// Sends the equipped mini-pets (BP2NetUser.currentMiniPet, ulong.MaxValue for an empty slot).
    /// </summary>
    public void ChangeMiniPetSlot(BP2NetResponseHandler.delegateCompleteWithReturnCode callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("slots", Join(BP2NetUser.Instance.currentMiniPet));
        Request("changeMiniPetSlot", form, (retCode, reply) =>
        {
            if (handler.changeMiniPetSlotComplete != null)
            {
                handler.changeMiniPetSlotComplete(retCode);
            }
            if (callback != null)
            {
                callback(retCode);
            }
        });
    }

    /// <summary>
    /// Chooses the owned character chIdx to fly; once the server has taken it, it is
    /// BP2NetUser.currentCharacter, which the next play reads.
    /// </summary>
    public void ChangeCharacterSlot(int chIdx, BP2NetResponseHandler.delegateCompleteWithReturnCode callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("chIdx", chIdx);
        Request("changeCharacterSlot", form, (retCode, reply) =>
        {
            if (retCode == 1)
            {
                BP2NetUser.Instance.currentCharacter = chIdx;
            }
            if (handler.changeCharacterSlotComplete != null)
            {
                handler.changeCharacterSlotComplete(retCode);
            }
            if (callback != null)
            {
                callback(retCode);
            }
        });
    }

    /// <summary>
    /// Chooses the owned pet petIdx to fly with the character (BP2NetUser.currentPet once the server
    /// has taken it).
    /// </summary>
    public void ChangePetSlot(int petIdx, BP2NetResponseHandler.delegateCompleteWithReturnCode callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("petIdx", petIdx);
        Request("changePetSlot", form, (retCode, reply) =>
        {
            if (retCode == 1)
            {
                BP2NetUser.Instance.currentPet = petIdx;
            }
            if (handler.changePetSlotComplete != null)
            {
                handler.changePetSlotComplete(retCode);
            }
            if (callback != null)
            {
                callback(retCode);
            }
        });
    }

    /// <summary>
    /// mode is the special match index when positive, else the negated single play difficulty
    /// (0 original, -1 maniac, -2 god). The server takes the larva the mode costs.
    /// </summary>
    public void StartPlay(int mode, BP2NetResponseHandler.delegateCompleteWithReturnCode callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("mode", mode);
        Request("startPlay", form, (retCode, reply) =>
        {
            if (retCode == 1)
            {
                BP2NetUser.Instance.Parse(reply["user"]);
            }
            if (handler.startPlayComplete != null)
            {
                handler.startPlayComplete(retCode);
            }
            if (callback != null)
            {
                callback(retCode);
            }
        });
    }

    /// <summary>
    /// Reports a finished play (score, the rounds reached, kills and the amber gathered by kind); the
    /// reply gives the experience earned and the user's data with the new gold and jewel totals.
    /// </summary>
    public void EndPlay(uint score, uint round, int killCount, int[] amber, BP2NetResponseHandler.delegateEndPlayComplete callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("score", score.ToString());
        form.AddField("round", round.ToString());
        form.AddField("killCount", killCount);
        form.AddField("amber", Join(amber));
        Request("endPlay", form, (retCode, reply) =>
        {
            ulong obtainExp = 0;
            if (retCode == 1)
            {
                obtainExp = reply["obtainExp"].AsUInt64;
                BP2NetUser.Instance.Parse(reply["user"]);
            }
            if (handler.endPlayComplete != null)
            {
                handler.endPlayComplete(retCode, obtainExp, BP2NetUser.Instance.gold, BP2NetUser.Instance.jewel, 0);
            }
            if (callback != null)
            {
                callback(retCode, obtainExp, BP2NetUser.Instance.gold, BP2NetUser.Instance.jewel, 0);
            }
        });
    }

    public void SpecialMatchList(BP2NetResponseHandler.delegateCompleteWithReturnCode callback)
    {
        specialMatchInfo["loading"].AsBool = true;
        Request("specialMatchList", (retCode, reply) =>
        {
            if (retCode == 1)
            {
                specialMatchInfo = reply["specialMatch"];
            }
            specialMatchInfo["loading"].AsBool = false;
            if (handler.specialMatchListComplete != null)
            {
                handler.specialMatchListComplete(retCode);
            }
            if (callback != null)
            {
                callback(retCode);
            }
        });
    }

    public void SpecialMatchRanking(int matchIdx, BP2NetResponseHandler.delegateSpecialMatchRankingComplete callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("matchIdx", matchIdx);
        Request("specialMatchRanking", form, (retCode, reply) =>
        {
            JSONArray ranking = reply == null ? new JSONArray() : reply["ranking"].AsArray;
            JSONNode myRank = reply == null ? null : reply["myRank"];
            int group = reply == null ? 0 : reply["group"].AsInt;
            if (handler.specialMatchRankingComplete != null)
            {
                handler.specialMatchRankingComplete(retCode, matchIdx, group, ranking, myRank);
            }
            if (callback != null)
            {
                callback(retCode, matchIdx, group, ranking, myRank);
            }
        });
    }

    /// <summary>
    /// Enters the player in the open special match matchIdx for one ticket (once; a play of the match
    /// needs it); the reply gives the player and specialMatchInfo again, whose history then names it.
    /// </summary>
    public void JoinSpecialMatch(int matchIdx, BP2NetResponseHandler.delegateCompleteWithReturnCode callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("matchIdx", matchIdx);
        Buy("joinSpecialMatch", form, (retCode, reply) =>
        {
            if (retCode == 1)
            {
                specialMatchInfo = reply["specialMatch"];
            }
            if (handler.joinSpecialMatchComplete != null)
            {
                handler.joinSpecialMatchComplete(retCode);
            }
            if (callback != null)
            {
                callback(retCode);
            }
        });
    }

    /// <summary>
    /// Buys the special match ticket, the static_tbl_store row storeIdx, at its price.
    /// </summary>
    public void BuySpecialMatchTicket(int storeIdx, int buyType, int buyValue, BP2NetResponseHandler.delegateCompleteWithReturnCode callback)
    {
        BuyGood(0, storeIdx, buyType, buyValue, (retCode, reply) =>
        {
            if (handler.buySpecialMatchTicketComplete != null)
            {
                handler.buySpecialMatchTicketComplete(retCode);
            }
            if (callback != null)
            {
                callback(retCode);
            }
        });
    }

    /// <summary>
    /// Claims last week's world ranking medal for the grade the ranking service gave.
    /// </summary>
    public void rewardPrizeWorldRanking(int rank, BP2NetResponseHandler.delegateCompleteWithReturnCodeAndJsonNode callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("rank", rank);
        Request("rewardPrize", form, (retCode, reply) =>
        {
            if (handler.rewardPrizeWorldRankingComplete != null)
            {
                handler.rewardPrizeWorldRankingComplete(retCode, reply);
            }
            if (callback != null)
            {
                callback(retCode, reply);
            }
        });
    }

    public void getStaticRewardEvent(BP2NetResponseHandler.delegateCompleteWithReturnCodeAndJsonArray callback)
    {
        Request("rewardEvent", (retCode, reply) =>
        {
            JSONArray events = reply == null ? new JSONArray() : reply["events"].AsArray;
            if (handler.getStaticRewardEventComplete != null)
            {
                handler.getStaticRewardEventComplete(retCode, events);
            }
            if (callback != null)
            {
                callback(retCode, events);
            }
        });
    }

    /// <summary>
    /// Reports a score to the platform leaderboard named by leaderboardId.
    /// </summary>
    public void UpdateLeaderBoard(long score, string leaderboardId)
    {
        Social.ReportScore(score, leaderboardId, success => CUniPlug.DebugLog(leaderboardId + " " + score + " : " + success));
    }

    /// <summary>
    /// Unlocks on the platform, once signed in, each achievement of static_achievement whose level and
    /// win count the player has reached. The achievement ids are the platform's configuration.
    /// </summary>
    public void UpdateAchievement()
    {
        if (!Social.localUser.authenticated)
        {
            return;
        }
        foreach (JSONNode achievement in baseData["static_achievement"].AsArray)
        {
            if (BP2NetUser.Instance.level >= achievement["level"].AsInt && BP2NetUser.Instance.win >= achievement["win"].AsInt)
            {
                string id = achievement["id"];
                Social.ReportProgress(id, 100.0, success => CUniPlug.DebugLog(id + " : " + success));
            }
        }
    }

    /// <summary>
    /// The event page and the tutorial book are pages of the game server in the player's language,
    /// opened as the notices' pages are.
    /// </summary>
    public void ShowEvent()
    {
        ShowHSPWebView(getNoticeUrl("event" + BP2NetUser.Instance.LanguagePostfix));
    }

    public void ShowTutorialBook()
    {
        ShowHSPWebView(getNoticeUrl("tutorialbook" + BP2NetUser.Instance.LanguagePostfix));
    }

    #endregion

    #region Friends and presents

    public void LoadFriends(BP2NetResponseHandler.delegateComplete callback = null)
    {
        Request("friends", (retCode, reply) =>
        {
            if (retCode == 1)
            {
                BP2NetFriends.Instance.Parse(reply);
            }
            if (handler.loadFriendsComplete != null)
            {
                handler.loadFriendsComplete(retCode == 1);
            }
            if (callback != null)
            {
                callback(retCode == 1);
            }
        });
    }

    /// <summary>
    /// Asks the player with this userIdx to be friends. FRIEND_REQUEST_RECEIVED means that player
    /// already asked this one, so the request has to be accepted instead.
    /// </summary>
    public void requestRegisterFriend(string friendIdx, BP2NetResponseHandler.delegateCompleteWithReturnCode callback)
    {
        FriendRequest("registerFriend", friendIdx, () => handler.requestRegisterFriendComplete, callback);
    }

    public void requestAcceptRegisterFriend(string friendIdx, BP2NetResponseHandler.delegateCompleteWithReturnCode callback)
    {
        FriendRequest("acceptFriend", friendIdx, () => handler.requestAcceptRegisterFriendComplete, callback);
    }

    /// <summary>
    /// Takes back this player's request to the player with this userIdx.
    /// </summary>
    public void requestCancelRegisterFriend(string friendIdx, BP2NetResponseHandler.delegateCompleteWithReturnCode callback)
    {
        FriendRequest("cancelFriend", friendIdx, () => handler.requestCancelRegisterFriendComplete, callback);
    }

    /// <summary>
    /// Turns down the request of the player with this userIdx.
    /// </summary>
    public void requestRejectRegisterFriend(string friendIdx, BP2NetResponseHandler.delegateCompleteWithReturnCode callback)
    {
        FriendRequest("rejectFriend", friendIdx, () => handler.requestRejectRegisterFriendComplete, callback);
    }

    /// <summary>
    /// Ends the friendship with the player with this userIdx, on both sides.
    /// </summary>
    public void requestDeleteFriend(string friendIdx, BP2NetResponseHandler.delegateCompleteWithReturnCode callback)
    {
        FriendRequest("deleteFriend", friendIdx, () => handler.requestDeleteFriendComplete, callback);
    }

    /// <summary>
    /// Sends the friend with this userIdx a present from this player.
    /// </summary>
    public void SendPresent(string friendIdx, BP2NetResponseHandler.delegateCompleteWithReturnCode callback)
    {
        FriendRequest("sendPresent", friendIdx, () => handler.sendPresentComplete, callback);
    }

    /// <summary>
    /// The other players whose nickname holds nickName, as profiles that BP2NetFriends.Friend.Parse reads.
    /// </summary>
    public void findFriendByNickName(string nickName, BP2NetResponseHandler.delegateCompleteWithReturnCodeAndJsonArray callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("nickName", nickName);
        PlayerList("findFriend", form, () => handler.findFriendByNickNameComplete, callback);
    }

    /// <summary>
    /// Players the server suggests asking: none is a friend or has a request either way.
    /// </summary>
    public void recommandFriends(BP2NetResponseHandler.delegateCompleteWithReturnCodeAndJsonArray callback)
    {
        PlayerList("recommendFriends", new WWWForm(), () => handler.recommandFriendsComplete, callback);
    }

    private void PlayerList(string cmd, WWWForm form, Func<BP2NetResponseHandler.delegateCompleteWithReturnCodeAndJsonArray> slot, BP2NetResponseHandler.delegateCompleteWithReturnCodeAndJsonArray callback)
    {
        Request(cmd, form, (retCode, reply) =>
        {
            JSONArray players = retCode == 1 ? reply["players"].AsArray : null;
            BP2NetResponseHandler.delegateCompleteWithReturnCodeAndJsonArray complete = slot();
            if (complete != null)
            {
                complete(retCode, players);
            }
            if (callback != null)
            {
                callback(retCode, players);
            }
        });
    }

    private void FriendRequest(string cmd, string friendIdx, Func<BP2NetResponseHandler.delegateCompleteWithReturnCode> slot, BP2NetResponseHandler.delegateCompleteWithReturnCode callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("friendIdx", friendIdx);
        Request(cmd, form, (retCode, reply) =>
        {
            BP2NetResponseHandler.delegateCompleteWithReturnCode complete = slot();
            if (complete != null)
            {
                complete(retCode);
            }
            if (callback != null)
            {
                callback(retCode);
            }
        });
    }

    /// <summary>
    /// Every present in the list carries retCode 1.
    /// </summary>
    public void PresentList(BP2NetResponseHandler.delegatePresentListComplete callback)
    {
        Request("presentList", (retCode, reply) =>
        {
            JSONArray list = retCode == 1 ? reply["presents"].AsArray : null;
            if (handler.presentListComplete != null)
            {
                handler.presentListComplete(list);
            }
            if (callback != null)
            {
                callback(list);
            }
        });
    }

    /// <summary>
    /// Opens the presents with these indexes; the reply list's first element holds, under
    /// "presentIdx", the retCode of each present.
    /// </summary>
    public void OpenPresentList(List<ulong> presentIdxs, BP2NetResponseHandler.delegatePresentListComplete callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("presentIdx", Join(presentIdxs));
        Request("openPresent", form, (retCode, reply) =>
        {
            JSONArray list = retCode == 1 ? reply["result"].AsArray : null;
            if (handler.openPresentListComplete != null)
            {
                handler.openPresentListComplete(list);
            }
            if (callback != null)
            {
                callback(list);
            }
        });
    }

    /// <summary>
    /// The notices to show; a single entry with retCode -1 when there are none.
    /// </summary>
    public void NoticeList(BP2NetResponseHandler.delegateCompleteWithJSONArray callback)
    {
        Request("noticeList", (retCode, reply) =>
        {
            JSONArray list = reply == null ? null : reply["notices"].AsArray;
            if (handler.noticeListComplete != null)
            {
                handler.noticeListComplete(list);
            }
            if (callback != null)
            {
                callback(list);
            }
        });
    }

    /// <summary>
    /// A notice's content address is relative to the game server.
    /// </summary>
    public string getNoticeUrl(string contentUrl)
    {
        return new Uri(new Uri(serverUrl), contentUrl).ToString();
    }

    /// <summary>
    /// Counts today's attendance on the first call of the day, which also sends that day's reward
    /// as a present; the callback is told whether this was that first call.
    /// </summary>
    public void isAttendancePopup(BP2NetResponseHandler.delegateComplete callback)
    {
        Request("attendance", (retCode, reply) =>
        {
            bool show = retCode == 1 && reply["show"].AsBool;
            if (retCode == 1)
            {
                BP2NetUser.Instance.attendanceCnt = reply["attendanceCnt"].AsInt;
            }
            if (handler.isAttendancePopup != null)
            {
                handler.isAttendancePopup(show);
            }
            if (callback != null)
            {
                callback(show);
            }
        });
    }

    #endregion

    #region Shop

    /// <summary>
    /// The events running now of this type, and of this sub-type unless it is -1.
    /// </summary>
    public void getStaticEvent(int type, int subType, BP2NetResponseHandler.delegateCompleteWithReturnCodeAndJsonArray callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("type", type);
        form.AddField("subType", subType);
        Request("staticEvent", form, (retCode, reply) =>
        {
            JSONArray events = reply == null ? new JSONArray() : reply["events"].AsArray;
            if (handler.getStaticEventComplete != null)
            {
                handler.getStaticEventComplete(retCode, events);
            }
            if (callback != null)
            {
                callback(retCode, events);
            }
        });
    }

    /// <summary>
    /// The lucky board of the type ("N" normal, "P" premium); a forced update buys a new board
    /// (static_tbl_lottery_config's rightNowRenewBuyType and rightNowRenewBuyValue).
    /// </summary>
    public void LotteryBoardList(string type, bool isForceUpdate, bool isMain, BP2NetResponseHandler.delegateCompleteWithReturnCodeAndJsonNode callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("type", type);
        form.AddField("force", isForceUpdate ? 1 : 0);
        Buy("lotteryBoardList", form, (retCode, reply) =>
        {
            JSONNode board = reply == null ? null : reply["board"];
            if (handler.lotteryBoardListComplete != null)
            {
                handler.lotteryBoardListComplete(retCode, board);
            }
            if (callback != null)
            {
                callback(retCode, board);
            }
        });
    }

    /// <summary>
    /// Draws a cell of the board; lotteryTimes is the number of cells drawn so far, which prices
    /// a draw without a key. The reply's resultData holds what was drawn.
    /// </summary>
    public void LotteryBoard(string type, int lotteryTimes, BP2NetResponseHandler.delegateCompleteWithReturnCodeAndJsonNode callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("type", type);
        form.AddField("lotteryTimes", lotteryTimes);
        Buy("lottery", form, (retCode, reply) =>
        {
            if (handler.lotteryBoardComplete != null)
            {
                handler.lotteryBoardComplete(retCode, reply);
            }
            if (callback != null)
            {
                callback(retCode, reply);
            }
        });
    }

    /// <summary>
    /// Buys the static_tbl_store row storeIdx with gold or jewels at the price shown (buyType and
    /// buyValue, as the row gives them).
    /// </summary>
    public void BuyGood(ulong eventIdx, int storeIdx, int buyType, int buyValue, BP2NetResponseHandler.delegateCompleteWithReturnCodeAndJsonNode callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("eventIdx", eventIdx.ToString());
        form.AddField("storeIdx", storeIdx);
        form.AddField("buyType", buyType);
        form.AddField("buyValue", buyValue);
        Buy("buyGood", form, (retCode, reply) =>
        {
            if (handler.buyGoodComplete != null)
            {
                handler.buyGoodComplete(retCode, reply);
            }
            if (callback != null)
            {
                callback(retCode, reply);
            }
        });
    }

    /// <summary>
    /// Asks for the items of the store row storeIdx once the payment platform has taken the
    /// payment for productId.
    /// </summary>
    public void ItemDeliveryRequest(ulong eventIdx, int storeIdx, string productId, BP2NetResponseHandler.delegateCompleteWithReturnCodeAndJsonNode callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("eventIdx", eventIdx.ToString());
        form.AddField("storeIdx", storeIdx);
        form.AddField("productId", productId ?? string.Empty);
        Buy("itemDelivery", form, (retCode, reply) =>
        {
            if (handler.onItemDeliveryRequestComplete != null)
            {
                handler.onItemDeliveryRequestComplete(retCode, reply);
            }
            if (callback != null)
            {
                callback(retCode, reply);
            }
        });
    }

    /// <summary>
    /// Buys the static_tbl_minipetstore row storeIdx, the next size of the mini-pet inventory.
    /// </summary>
    public void ExpandMiniPetInventory(int storeIdx, BP2NetResponseHandler.delegateExpandMiniPetInventoryComplete callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("storeIdx", storeIdx);
        Buy("expandMiniPet", form, (retCode, reply) =>
        {
            BP2NetUser user = BP2NetUser.Instance;
            if (handler.expandMiniPetInventoryComplete != null)
            {
                handler.expandMiniPetInventoryComplete(retCode, user.miniPetInventoryCount, user.jewel);
            }
            if (callback != null)
            {
                callback(retCode, user.miniPetInventoryCount, user.jewel);
            }
        });
    }

    /// <summary>
    /// Buys the mini-pet slot at its static_tbl_minipet_unlockslotdata price.
    /// </summary>
    public void UnlockMiniPetSlot(int slotIdx, BP2NetResponseHandler.delegateCompleteWithReturnCode callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("slotIdx", slotIdx);
        Buy("unlockMiniPetSlot", form, (retCode, reply) =>
        {
            if (handler.unlockMiniPetSlotComplete != null)
            {
                handler.unlockMiniPetSlotComplete(retCode);
            }
            if (callback != null)
            {
                callback(retCode);
            }
        });
    }

    /// <summary>
    /// Feeds the mini-pets idxs[1..] to idxs[0] for cost gold (the materials' lpCost); the reply
    /// gives the fed mini-pet's new level.
    /// </summary>
    public void UpdateMiniPetLevelUp(List<ulong> idxs, int cost, BP2NetResponseHandler.delegateUpdateMiniPetLevelUpComplete callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("idxs", Join(idxs));
        form.AddField("cost", cost);
        Buy("updateMiniPet", form, (retCode, reply) =>
        {
            BP2NetUser.MiniPet fed = retCode == 1 ? BP2NetUser.Instance.FindMiniPetInInventory(idxs[0]) : null;
            if (handler.updateMiniPetLevelUpComplete != null)
            {
                handler.updateMiniPetLevelUpComplete(retCode);
            }
            if (callback != null)
            {
                callback(retCode, cost, fed == null ? 0 : fed.level, fed == null ? 0 : fed.idx);
            }
        });
    }

    /// <summary>
    /// A request that changes what the player holds: on success the reply's user replaces
    /// BP2NetUser before the reply is passed on.
    /// </summary>
    private void Buy(string cmd, WWWForm form, Action<int, JSONNode> reply)
    {
        Request(cmd, form, (retCode, node) =>
        {
            if (retCode == 1)
            {
                BP2NetUser.Instance.Parse(node["user"]);
            }
            reply(retCode, node);
        });
    }

    #endregion

    #region Static data

    public static JSONArray FindCharacter(int idx)
    {
        BP2NetUser.Character owned = BP2NetUser.Instance.FindCharacterInInventory(idx);
        return FindRow("static_tbl_character", "chIdx", idx, owned == null ? 0 : owned.level);
    }

    public static JSONArray FindPet(int idx)
    {
        BP2NetUser.Pet owned = BP2NetUser.Instance.FindPetInInventory(idx);
        return FindRow("static_tbl_pet", "petIdx", idx, owned == null ? 0 : owned.level);
    }

    /// <summary>
    /// idx is the mini-pet's type; the owned level is the highest among the owned ones of that type.
    /// </summary>
    public static JSONArray FindMiniPet(int idx)
    {
        int level = 0;
        foreach (BP2NetUser.MiniPet minipet in BP2NetUser.Instance.miniPetInventory)
        {
            if (minipet.type == idx)
            {
                level = Math.Max(level, minipet.level);
            }
        }
        return FindRow("static_tbl_minipet", "idx", idx, level);
    }

    /// <summary>
    /// Element 0 is the table row whose key column equals idx and element 1 the player's record
    /// ("level", 0 when not owned); empty when the table has no such row.
    /// </summary>
    private static JSONArray FindRow(string table, string key, int idx, int level)
    {
        JSONArray result = new JSONArray();
        foreach (JSONNode row in Instance.baseData[table].AsArray)
        {
            if (row[key].AsInt == idx)
            {
                JSONClass owned = new JSONClass();
                owned["level"].AsInt = level;
                result.Add(row);
                result.Add(owned);
                break;
            }
        }
        return result;
    }

    public string getErrorString(int retCode)
    {
        return Enum.IsDefined(typeof(ERRORCODE), retCode) ? ((ERRORCODE)retCode).ToString() : retCode.ToString();
    }

    /// <summary>
    /// The localization key of an error is its name, e.g. NOT_ENOUGH_LARVA.
    /// </summary>
    public string getLocalizedErrorString(ERRORCODE retCode)
    {
        return Localization.Get(getErrorString((int)retCode));
    }

    #endregion
}
