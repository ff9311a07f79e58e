using System;
using System.Collections.Generic;
using SimpleJSON;
using UniPlug;
using UnityEngine;

/// <summary>
/// The signed-in player as the game server last reported it (BP2Net calls Parse with each user
/// reply), plus the options kept on this device in the save data.
/// </summary>
public class BP2NetUser
{
    /// <summary>
    /// A character the player owns; its names come from its static_tbl_character row.
    /// </summary>
    public class Character
    {
        public int idx;
        public int level;

        public string ename
        {
            get { return BP2Net.Instance.baseData["static_tbl_character"][idx]["ename"]; }
        }

        public string name
        {
            get { return BP2Net.Instance.baseData["static_tbl_character"][idx]["name" + Instance.LanguagePostfix]; }
        }
    }

    public class Pet
    {
        public int idx;
        public int level;
        public int shotLevel;
        public int laserLevel;

        public string ename
        {
            get { return BP2Net.Instance.baseData["static_tbl_pet"][idx]["ename"]; }
        }

        public string name
        {
            get { return BP2Net.Instance.baseData["static_tbl_pet"][idx]["name" + Instance.LanguagePostfix]; }
        }
    }

    /// <summary>
    /// idx is the server's database index of this mini-pet; type is its row in static_tbl_minipet.
    /// </summary>
    public class MiniPet
    {
        public ulong idx;
        public int type;
        public int level;
        public int point;

        private JSONNode row
        {
            get { return BP2Net.Instance.baseData["static_tbl_minipet"][type]; }
        }

        public string ename
        {
            get { return row["ename"]; }
        }

        public string name
        {
            get { return row["name" + Instance.LanguagePostfix]; }
        }

        public string description
        {
            get { return row["description" + Instance.LanguagePostfix]; }
        }

        public string levelupDescription
        {
            get { return row["data"][level - 1]["levelupdesc" + Instance.LanguagePostfix]; }
        }

        public string missileTypeSpriteName
        {
            get { return row["missileTypeSpriteName"]; }
        }
    }

    /// <summary>
    /// A store product's price as the payment platform shows it.
    /// </summary>
    public class ProductInfo
    {
        public string ProductCost;
        public string ProductCurrencyCode;
    }

    /// <summary>
    /// The opponent of the current match, as the live server announced it.
    /// </summary>
    public class OtherUser
    {
        public ulong useridx;
        public string nickname;
        public string countryCode;
        public byte chslot;
        public int userlv;
        public ulong userexp;
        public int win;
        public int lose;
    }

    private static BP2NetUser _instance;
    public static BP2NetUser Instance
    {
        get { return _instance ?? (_instance = new BP2NetUser()); }
    }

    public OtherUser other = new OtherUser();
    public ulong userIdx;
    public string userIdxString;
    public string userId;
    public string nickName;
    public int nickNameChangeCount;
    public int level;
    public ulong exp;
    public int gold;
    public int jewel;
    public int larva;
    public int goldKey;
    public int silverKey;
    public int specialMatchTicket;
    public int win;
    public int lose;
    public int[] medals = new int[3];
    public int[] specialMatchMedals = new int[3];
    public int[] specialMatchHigherRanks = new int[3];
    public int successiveBestScore;
    public int successiveMaxRound;
    public int currentBestScore;
    public int lastRank = -1;
    public bool changedWeek;
    public int attendanceCnt;
    public int isLevelAfterSinglePlay;
    public int currentCharacter;
    public int currentPet;
    public List<Character> characterInventory = new List<Character>();
    public List<Pet> petInventory = new List<Pet>();
    public List<MiniPet> miniPetInventory = new List<MiniPet>();
    public int miniPetInventoryCount;
    public List<ulong> currentMiniPet = new List<ulong>();
    public List<bool> minipetslotunlock = new List<bool>();
    public Dictionary<int, int> itemInventory = new Dictionary<int, int>();
    public List<int> currentItem = new List<int>();
    public bool isSendLarva;
    public bool isMultiPlayInvite;
    public bool isOtherPushMessage;
    public Texture profileImage;
    /// <summary>
    /// The store's products by product id (BP2Net.onProductInfo).
    /// </summary>
    public Dictionary<string, ProductInfo> productDictionary = new Dictionary<string, ProductInfo>();
    private int m_playCount;
    private int m_billingCount;

    public string Language = "en";
    public string Country;
    public float volumeBgm = 1f;
    public float volumeEffect = 1f;
    public bool isVibrate = true;
    public int btnLayoutType;

    /// <summary>
    /// Suffix of the per-language columns of the base data, e.g. "EN" reads "nameEN".
    /// </summary>
    public string LanguagePostfix
    {
        get { return Language.ToUpper(); }
    }

    public void Parse(JSONNode user)
    {
        userIdx = user["userIdx"].AsUInt64;
        userIdxString = userIdx.ToString();
        userId = user["hanoId"];
        nickName = user["nickName"];
        nickNameChangeCount = user["nickNameChangeCount"].AsInt;
        level = user["level"].AsInt;
        exp = user["exp"].AsUInt64;
        gold = user["gold"].AsInt;
        jewel = user["jewel"].AsInt;
        larva = user["larva"].AsInt;
        goldKey = user["goldKey"].AsInt;
        silverKey = user["silverKey"].AsInt;
        specialMatchTicket = user["specialMatchTicket"].AsInt;
        win = user["win"].AsInt;
        lose = user["lose"].AsInt;
        for (int i = 0; i < 3; i++)
        {
            medals[i] = user["medals"][i].AsInt;
            specialMatchMedals[i] = user["specialMatchMedals"][i].AsInt;
            specialMatchHigherRanks[i] = user["specialMatchHigherRanks"][i].AsInt;
        }
        successiveBestScore = user["bestScore"].AsInt;
        successiveMaxRound = user["singleMaxRound"].AsInt;
        currentBestScore = user["currentBestScore"].AsInt;
        changedWeek = user["changedWeek"].AsBool;
        attendanceCnt = user["attendanceCnt"].AsInt;
        isLevelAfterSinglePlay = user["isLevelAfterSinglePlay"].AsInt;
        currentCharacter = user["chSlot"].AsInt;
        currentPet = user["petSlot"].AsInt;
        Country = user["countryCode"];
        isSendLarva = user["sendLarva"].AsBool;
        isMultiPlayInvite = user["multiPlayInvite"].AsBool;
        isOtherPushMessage = user["otherPush"].AsBool;
        m_playCount = user["playCount"].AsInt;
        m_billingCount = user["billingCount"].AsInt;

        characterInventory.Clear();
        foreach (JSONNode node in user["characters"].AsArray)
        {
            characterInventory.Add(new Character { idx = node["chIdx"].AsInt, level = node["level"].AsInt });
        }
        petInventory.Clear();
        foreach (JSONNode node in user["pets"].AsArray)
        {
            petInventory.Add(new Pet { idx = node["petIdx"].AsInt, level = node["level"].AsInt, shotLevel = node["shotLevel"].AsInt, laserLevel = node["laserLevel"].AsInt });
        }
        miniPetInventory.Clear();
        foreach (JSONNode node in user["minipets"].AsArray)
        {
            miniPetInventory.Add(new MiniPet { idx = node["idx"].AsUInt64, type = node["type"].AsInt, level = node["level"].AsInt, point = node["point"].AsInt });
        }
        miniPetInventoryCount = user["minipetMax"].AsInt;
        currentMiniPet.Clear();
        minipetslotunlock.Clear();
        for (int i = 0; i < user["minipetSlot"].Count; i++)
        {
            currentMiniPet.Add(user["minipetSlot"][i].AsUInt64);
            minipetslotunlock.Add(user["minipetSlotUnlock"][i].AsBool);
        }
        itemInventory.Clear();
        foreach (JSONNode node in user["items"].AsArray)
        {
            itemInventory[node["idx"].AsInt] = node["count"].AsInt;
        }
        currentItem.Clear();
        foreach (JSONNode node in user["itemSlot"].AsArray)
        {
            currentItem.Add(node.AsInt);
        }
    }

    /// <summary>
    /// The events of this type and sub-type among those getStaticEvent gave.
    /// </summary>
    public static JSONArray getEventNode(JSONArray events, int type, int subType)
    {
        JSONArray found = new JSONArray();
        foreach (JSONNode node in events)
        {
            if (node["type"].AsInt == type && node["subType"].AsInt == subType)
            {
                found.Add(node);
            }
        }
        return found;
    }

    public Character FindCharacterInInventory(int idx)
    {
        return characterInventory.Find(character => character.idx == idx);
    }

    public Pet FindPetInInventory(int idx)
    {
        return petInventory.Find(pet => pet.idx == idx);
    }

    public Pet currentPetInfo()
    {
        return FindPetInInventory(currentPet);
    }

    public MiniPet FindMiniPetInInventory(ulong idx)
    {
        return miniPetInventory.Find(minipet => minipet.idx == idx);
    }

    public int GetItemCount(int idx)
    {
        int count;
        return itemInventory.TryGetValue(idx, out count) ? count : 0;
    }

    public int getTotalPlayCount()
    {
        return m_playCount;
    }

    public int getTotalBillingCount()
    {
        return m_billingCount;
    }

    /// <summary>
    /// Reads the device options (language, country, sound, vibration, button layout) from the
    /// save data; a value never saved keeps its current one. A data.bin that does not decrypt
    /// holds no saved settings: the save data starts empty and the next save replaces the file.
    /// </summary>
    public void loadOptions()
    {
        JSONNode data = CSaveData.load() ?? (CSaveData.data = new JSONClass());
        loadLanguage();
        loadCountry();
        if (data["volumeBgm"] != null)
        {
            volumeBgm = data["volumeBgm"].AsFloat;
            volumeEffect = data["volumeEffect"].AsFloat;
        }
        if (data["isVibrate"] != null)
        {
            isVibrate = data["isVibrate"].AsBool;
        }
        btnLayoutType = data["btnLayoutType"].AsInt;
    }

    public void loadLanguage()
    {
        if (CSaveData.data["Language"] != null)
        {
            Language = CSaveData.data["Language"];
        }
    }

    public void saveLanguage()
    {
        CSaveData.data["Language"] = Language;
        CSaveData.save();
    }

    public void loadCountry()
    {
        if (CSaveData.data["Country"] != null)
        {
            Country = CSaveData.data["Country"];
        }
    }

    public void saveCountry()
    {
        CSaveData.data["Country"] = Country;
        CSaveData.save();
    }

    public void saveVolume()
    {
        CSaveData.data["volumeBgm"].AsFloat = volumeBgm;
        CSaveData.data["volumeEffect"].AsFloat = volumeEffect;
        CSaveData.save();
    }

    public void saveVibrate()
    {
        CSaveData.data["isVibrate"].AsBool = isVibrate;
        CSaveData.save();
    }

    private bool m_bBuyInduceUp = false;

    /// <summary>
    /// Takes the buy offer down: until checkShowBuyInducePopup lets it up again, it is not showing.
    /// </summary>
    public void hideBuyInducePopup()
    {
        m_bBuyInduceUp = false;
    }

    /// <summary>
    /// The buy offer comes up once a day, and only while it is down: the day it came up is saved.
    /// </summary>
    public bool checkShowBuyInducePopup()
    {
        string today = Today();
        if (m_bBuyInduceUp || CSaveData.data["buyInduceDay"] == today)
        {
            return false;
        }
        m_bBuyInduceUp = true;
        CSaveData.data["buyInduceDay"] = today;
        CSaveData.save();
        return true;
    }

    /// <summary>
    /// A notice hidden with "do not show today" stays hidden until the date changes: the save data
    /// keeps the day and the notices hidden on it.
    /// </summary>
    public bool showNotice(int noticeIdx)
    {
        JSONNode hidden = CSaveData.data["hiddenNotice"];
        if (hidden["day"] != Today())
        {
            return true;
        }
        foreach (JSONNode idx in hidden["idx"].AsArray)
        {
            if (idx.AsInt == noticeIdx)
            {
                return false;
            }
        }
        return true;
    }

    public void hideNotice(int noticeIdx)
    {
        removeOldNotice();
        CSaveData.data["hiddenNotice"]["day"] = Today();
        CSaveData.data["hiddenNotice"]["idx"].Add(noticeIdx.ToString());
        CSaveData.save();
    }

    public void removeOldNotice()
    {
        if (CSaveData.data["hiddenNotice"]["day"] != Today())
        {
            CSaveData.data["hiddenNotice"] = new JSONClass();
            CSaveData.save();
        }
    }

    private static string Today()
    {
        return DateTime.Now.ToString("yyyy-MM-dd");
    }
}
