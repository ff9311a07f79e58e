/*
 * Acts as one shared Unity component that holds completion callbacks for network requests, each
 * stored in a public field of one of several delegate types. The delegate types differ only in
 * what they pass back: a success flag, an integer return code, or a return code plus a bool, a
 * JSON node, a JSON array, or request-specific numbers and strings. All access goes through the
 * static Instance property, which finds or creates the component on first use. Any code that
 * reaches Instance therefore reads and writes the same set of callback fields.
 */
using UnityEngine;
using SimpleJSON;

public class BP2NetResponseHandler : MonoBehaviour
{
    
    #region ----- Public Variables And Enums -----
    /// <summary>
    /// Callbacks of this type report only whether the request succeeded, with no return code.
    /// </summary>
    public delegate void delegateComplete(bool success);
    public delegateComplete initComplete;
    
    /// <summary>
    /// In these delegate types the int parameter is a return code, and JSONNode and JSONArray are
    /// SimpleJSON values that carry the result data.
    /// </summary>
    public delegate void delegateCompleteWithReturnCode(int retCode);
    public delegate void delegateCompleteWithReturnCodeAndBool(int retCode, bool retBool);
    public delegate void delegateCompleteWithReturnCodeAndJsonNode(int retCode, JSONNode node);
    public delegate void delegateCompleteWithReturnCodeAndJsonArray(int retCode, JSONArray result);
    public delegate void delegateCompleteWithJSONArray(JSONArray arr);
    public delegateCompleteWithReturnCode termsAgreeReady;
    public delegateComplete loginReady;
    public delegateComplete resourceDownloadReady;
    public delegateCompleteWithReturnCode snsLoginComplete;
    public delegateCompleteWithReturnCode gameServerWebLoginComplete;
    public delegateCompleteWithReturnCode refreshServerLidstComplete;
    public delegateComplete loadBaseDataComplete;
    public delegateComplete loadFriendsComplete;
    public delegateCompleteWithReturnCode startPlayComplete;
    /// <summary>
    /// End-of-play results arrive as separate values: experience as a ulong, and gold, jewel and
    /// freeJewel as ints.
    /// </summary>
    public delegate void delegateEndPlayComplete(int retCode, ulong obtainExp, int gold, int jewel, int freeJewel);
    public delegateEndPlayComplete endPlayComplete;
    public delegateCompleteWithReturnCode collectPlayInfoComplete;
    public delegateCompleteWithReturnCode continuePlayComplete;
    public delegateComplete useItemComplete;
    public delegateComplete useInGameItemComplete;
    public delegateCompleteWithReturnCode changeItemSlotComplete;
    public delegateCompleteWithReturnCode changeCharacterSlotComplete;
    public delegateCompleteWithReturnCode changePetSlotComplete;
    public delegate void delegateUpdateMiniPetLevelUpComplete(int retCode, int cost, int newLevel, ulong newIdx);
    public delegateCompleteWithReturnCode updateMiniPetLevelUpComplete;
    public delegateCompleteWithReturnCode changeMiniPetSlotComplete;

    public delegateCompleteWithReturnCodeAndJsonNode buyGoodComplete;

    public delegate void delegateExpandMiniPetInventoryComplete(int retCode, int minipetMaxCount, int restJewel);
    public delegateExpandMiniPetInventoryComplete expandMiniPetInventoryComplete;

    public delegate void delegatePresentListComplete(JSONArray list);
    public delegatePresentListComplete presentListComplete;
    public delegatePresentListComplete openPresentListComplete;
    public delegateCompleteWithReturnCode sendPresentComplete;
    public delegateCompleteWithReturnCode deletePresentComplete;

    public delegateCompleteWithReturnCode changeSpiritComplete;
    public delegateCompleteWithReturnCode changeOptionComplete;
    public delegateCompleteWithReturnCode updateUserDataComplete;
    public delegateCompleteWithReturnCodeAndJsonNode getOtherUserDataComplete;
    public delegateCompleteWithReturnCodeAndJsonArray getOtherUserData2Complete;
    
    public delegateCompleteWithJSONArray noticeListComplete;

    public delegateCompleteWithReturnCodeAndJsonNode lotteryBoardListComplete;
    public delegateCompleteWithReturnCodeAndJsonNode lotteryBoardComplete;

    public delegateCompleteWithReturnCode unlockMiniPetSlotComplete;
    public delegateCompleteWithReturnCodeAndJsonNode rewardPrizeWorldRankingComplete;

    public delegateCompleteWithReturnCode startSkillComplete;
    public delegateCompleteWithReturnCode endSkillComplete;

    public delegateCompleteWithReturnCode requestRegisterFriendComplete;
    public delegateCompleteWithReturnCode requestCancelRegisterFriendComplete;
    public delegateCompleteWithReturnCode requestRejectRegisterFriendComplete;
    public delegateCompleteWithReturnCode requestDeleteFriendComplete;
    public delegateCompleteWithReturnCode requestAcceptRegisterFriendComplete;

    public delegateCompleteWithReturnCodeAndJsonArray findFriendByNickNameComplete;
    public delegateCompleteWithReturnCodeAndJsonArray recommandFriendsComplete;

    public delegateCompleteWithReturnCodeAndJsonArray getStaticEventComplete;
    public delegateCompleteWithReturnCodeAndJsonArray getStaticRewardEventComplete;

    public delegateCompleteWithReturnCode specialMatchListComplete;
    public delegateCompleteWithReturnCode joinSpecialMatchComplete;
    public delegateCompleteWithReturnCode buySpecialMatchTicketComplete;

    /// <summary>
    /// Ranking callbacks receive the match index and group along with the result list and a
    /// separate myRank node.
    /// </summary>
    public delegate void delegateSpecialMatchRankingComplete(int retCode, int matchIdx, int group, JSONArray result, JSONNode myRank);
    public delegateSpecialMatchRankingComplete specialMatchRankingComplete;

    public delegateCompleteWithReturnCodeAndJsonNode useCouponComplete;

    /// <summary>
    /// Besides the return code, nickname changes pass back a string named recommendNickName.
    /// </summary>
    public delegate void delegateChangeNickNameComplete(int retCode, string recommendNickName);
    public delegateChangeNickNameComplete changeNickNameComplete;
    public delegateCompleteWithReturnCode changeLanguageCountryComplete;

    public delegateCompleteWithReturnCodeAndJsonNode battleDataComplete;

    public delegateCompleteWithReturnCodeAndJsonNode onBuyBillingStoreComplete;

    public delegateCompleteWithReturnCodeAndJsonNode onPurchaseRequestComplete;

    public delegateCompleteWithReturnCodeAndJsonNode onItemDeliveryRequestComplete;

    public delegateCompleteWithReturnCodeAndBool changeLoginTypeComplete;

    /// <summary>
    /// This is a callback field, not a bool flag, so it stays null until something assigns it.
    /// </summary>
    public delegateComplete isAttendancePopup;

    public delegateComplete refreshBaseDataPartialComplete;
    #endregion ---------------------------------
    
    #region ----- Private Variables  -----
    /// <summary>
    /// Cached reference behind Instance. It is static, so every caller shares it, and it is null
    /// until Instance is first read.
    /// </summary>
    static private BP2NetResponseHandler _instance;
    #endregion ---------------------------------

    #region ----- Public Functions -----
    public static BP2NetResponseHandler Instance
    {
        get
        {
            // Unity overloads the bool conversion on UnityEngine.Object, so a destroyed component
            // also counts as missing here and triggers a new lookup.
            if (!_instance)
            {
                // A handler that already exists in a loaded scene is reused before a new one is
                // created, so a scene-placed component becomes the singleton; a handler found this
                // way is not passed to DontDestroyOnLoad in this code.
                _instance = FindObjectOfType(typeof(BP2NetResponseHandler)) as BP2NetResponseHandler;

                if (!_instance)
                {
                    // Reached only when no handler exists at all: this builds a new GameObject
                    // named after the class and attaches the component to it.
                    var obj = new GameObject { name = "BP2NetResponseHandler" };
                    _instance = obj.AddComponent(typeof(BP2NetResponseHandler)) as BP2NetResponseHandler;
                    // Keeps the created object alive across scene loads, so callback fields
                    // assigned before a scene change are still set afterwards.
                    DontDestroyOnLoad(_instance);
                }
            }
            return _instance;
        }
    }
    public void Init()
    {

    }
    #endregion ---------------------------------
}
