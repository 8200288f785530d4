/*
 * Keeps the game's saved progress in six encrypted XML files under Unity's persistent data folder,
 * and mirrors each file in memory as one PlayerConfigsData object plus five Hashtables keyed by
 * integer id. Each public ...Xml method takes an OperationXMLType. SAVE decrypts the existing
 * file, overwrites each element's text from the in-memory record with the same id, and encrypts it
 * again. Any other value reads the file into memory, building it first when it is absent. A
 * missing player-config file is copied from StreamingAssets, while the other five are generated
 * from tables of the ReadXml singleton, so those tables must be filled before the first read.
 * Every read path adds one to a shared counter, and isLoaded turns true at the sixth increment.
 */
using System;
using System.Collections;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using UnityEngine;

//本脚本用于读写XML操作
public class LoadSaveXML : Singleton<LoadSaveXML>
{
    //载入xml相关变量, 小于处于xml文件个数
    private int loadXMLProgress;
    // 6个xml文件
    private const int loadXMLProgressAll = 6;
    //是否读取完所有xml文件
    public bool isLoaded;

    //玩家配置数据
    public PlayerConfigsData playerConfigsData = new PlayerConfigsData();
    //关卡星级
    private Hashtable m_levelStarData = new Hashtable();
    //宝箱地图是否领取读
    private Hashtable m_rewardMapData = new Hashtable();
    /// <summary>
    /// Id cursor for SaveLevelStarData. It is set when an id element is read and then used for the
    /// isPass, starNum and isGetReward siblings that follow, so each Level element must list id
    /// before those fields.
    /// </summary>
    private int lSDid;
    /// <summary>
    /// The same id cursor, used by SaveRewardMapData for the isPass, isAgainGetReward and
    /// rewardMapId siblings of each Level element.
    /// </summary>
    private int rMDid;

    //角色是否获得
    private Hashtable m_roleIsHaveData = new Hashtable();
    //道具购买信息
    private Hashtable m_itemsPropData = new Hashtable();
    //关卡赠送次数数据
    private Hashtable m_levelGiveData = new Hashtable();

    /// <summary>
    /// rIHD, iPD and lGD are the matching id cursors for SaveRoleIsHaveData, SaveItemsPropData and
    /// SaveLevelGiveData. Each keeps the last id read, even between calls.
    /// </summary>
    private int rIHD;
    private int iPD;
    private int lGD;

    /// <summary>
    /// XML文件操作类型
    /// </summary>
    public enum OperationXMLType
    {
        /// <summary>
        /// The ...Xml methods only test for SAVE, so DEFAULT and READ both take the read path.
        /// </summary>
        DEFAULT,
        SAVE,
        READ
    }

    /// <summary>
    /// Takes no arguments and sets nothing; the collections and playerConfigsData are created by
    /// their field initializers.
    /// </summary>
    public LoadSaveXML()
    {

    }

    /// <summary>
    /// 载入全部xml
    /// </summary>
    public void LoadAllXMLData()
    {
        // Each of these six calls takes the read path and adds exactly one to the progress
        // counter, which is what brings it to loadXMLProgressAll. The five generated files
        // enumerate ReadXml tables when absent, so ReadXml must already be loaded.
        PlayerConfigsXml(OperationXMLType.READ);
        LevelStarDataXml(OperationXMLType.READ);
        RewardMapDataXml(OperationXMLType.READ);
        RoleIsHaveDataXml(OperationXMLType.READ);
        ItemsPropDataXml(OperationXMLType.READ);
        LevelGiveDataXml(OperationXMLType.READ);
    }

    //核对是否完成载入,这里进去6次是否完成
    private void DetectionLoadComplete()
    {
        // Called once on every read path: directly after a file is parsed or created, or from Load
        // for the player-config file.
        loadXMLProgress++;
        // The test is equality, so the flag flips only on the sixth call. Further read calls push
        // the counter past six and leave isLoaded true, and nothing here resets either value.
        if (loadXMLProgress == LoadSaveXML.loadXMLProgressAll)
        {
            isLoaded = true;
        }
    }

    #region SYS_程序方法及扩展
    //字符串加密
    public string Encrypt(string _toE)
    {
        // The key is the UTF-8 bytes of a fixed string, so Encrypt and Decrypt must use identical
        // text. Rijndael accepts only 16, 24 or 32 byte keys, and setting Key with any other
        // length throws CryptographicException.
        byte[] keyArray = UTF8Encoding.UTF8.GetBytes("YOUR_32_BYTE_ENCRYPTION_KEY_HERE");
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        // ECB with PKCS7 and the default 128-bit block enciphers each 16-byte block on its own,
        // and no IV is used. Example: a 5-byte string pads to 16 bytes, which becomes 24 Base64
        // characters. A 16-byte string gains a whole padding block and becomes 32 bytes, which is
        // 44 characters.
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateEncryptor();
        byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(_toE);
        // TransformFinalBlock processes the whole input in one call and adds the padding. An empty
        // string still yields one 16-byte block.
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        // Base64 turns the binary cipher text into plain text, so it can be written with a
        // StreamWriter and read back with ReadToEnd.
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }


    //字符串解密
    public string Decrypt(string _toD)
    {
        byte[] keyArray = UTF8Encoding.UTF8.GetBytes("YOUR_32_BYTE_ENCRYPTION_KEY_HERE");
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;
        ICryptoTransform cTransform = rDel.CreateDecryptor();
        // The Base64 text is decoded twice here: once for the bytes and once for their length.
        // Input that is not Base64 throws FormatException, and a wrong key or damaged data
        // normally fails the padding check with CryptographicException.
        byte[] resultArray = cTransform.TransformFinalBlock(Convert.FromBase64String(_toD), 0, Convert.FromBase64String(_toD).Length);
        // Assumes the plaintext was UTF-8, which is what Encrypt produces.
        return UTF8Encoding.UTF8.GetString(resultArray);
    }

    //用于返回读写XML的路径
    private static string GetDataPath()
    {
        // Unity's writable per-app folder, which survives between launches; all six .dat files are
        // kept here.
        return Application.persistentDataPath;
    }

    //用于返回安装包在手机的路径
    private static string GetStreamingAssetsPath()
    {
        // Unity's folder of files shipped with the build. Only Load reads from it, to seed
        // PlayerConfigs.dat.
        return Application.streamingAssetsPath;
    }


    //资源是否存在
    public bool HasFile(string _fileName)
    {
        // Expects a full path, as the ...Xml methods build it; also returns false for a null or
        // empty path.
        return File.Exists(_fileName);
    }

    /// <summary>
    /// 读取XML
    /// </summary>
    /// <returns>解密后的文件内容</returns>
    /// <param name="_fileName">文件名</param>
    private string LoadXML(string _fileName)
    {
        // OpenText reads the file as UTF-8 and throws FileNotFoundException when it is absent. A
        // SAVE call made before any read has created the file therefore fails here.
        StreamReader sr = File.OpenText(_fileName);
        string toD = sr.ReadToEnd();
        sr.Close();
        // Callers always receive decrypted XML text, never the raw Base64 content of the file.
        return Decrypt(toD);
    }

    /// <summary>
    /// 保存XML
    /// </summary>
    /// <param name="_fileName">文件名</param>
    /// <param name="_thisData">待写入数据</param>
    private void SaveXML(string _fileName, string _thisData)
    {
        // CreateText creates the file or truncates it, so the old cipher text is replaced in full.
        StreamWriter sw = File.CreateText(_fileName);
        sw.Write(Encrypt(_thisData));
        sw.Close();
    }

    /// <summary>
    /// 从StreamingAssets复制XML并加密保存到数据目录
    /// </summary>
    /// <param name="_xmlName">文件名</param>
    private void Load(string _wafterPath, string _xmlName)
    {
        string filePath = string.Empty;
        // The source is the file of the same name shipped in StreamingAssets. The _wafterPath
        // argument is not read.
        filePath = GetStreamingAssetsPath() + "/" + _xmlName;

        WWW www = new WWW(filePath);
        while (www.progress < 1)
        {

        }

        XmlDocument doc = new XmlDocument();
        // Setting InnerXml parses the shipped text and throws XmlException if it is not
        // well-formed. The shipped copy must therefore be plain XML, not encrypted.
        doc.InnerXml = www.text;
        // doc.Save writes plain XML, and CreateText on the next line truncates that same file.
        doc.Save(GetDataPath() + "/" + _xmlName);

        // What remains on disk is only the encrypted OuterXml, the format that LoadXML expects.
        StreamWriter sw = File.CreateText(GetDataPath() + "/" + _xmlName);
        sw.Write(Encrypt(doc.OuterXml));
        sw.Close();
        // The missing-file branch of PlayerConfigsXml counts its progress through this call rather
        // than its own.
        DetectionLoadComplete();
    }
    #endregion

    #region PlayerConfigsXml
    /// <summary>
    /// 初始化玩家配置数据
    /// </summary>
    public void PlayerConfigsXml(OperationXMLType type)
    {
        // Unlike the other five files, a missing PlayerConfigs.dat is copied from StreamingAssets
        // rather than generated.
        string xmlName = "PlayerConfigs.dat";
        string _filePath = GetDataPath() + "/" + xmlName;

        // SAVE rewrites the existing file from playerConfigsData. The file must already exist, and
        // the load counter is left alone.
        if (type == OperationXMLType.SAVE)
        {
            string _thisData = LoadXML(_filePath);
            SavePlayerConfigs(_thisData);
        }
        else if (HasFile(_filePath))
        {
            // File present on a read: decrypt it, parse it into playerConfigsData, then count
            // progress.
            string _thisData = LoadXML(_filePath);
            InitPlayerConfigs(_thisData);
            DetectionLoadComplete();
        }
        else
        {
            // First run: Load copies and encrypts the shipped file and counts progress itself. The
            // new file is then read back through the normal decrypt path.
            Load(_filePath, xmlName);
            string _thisData = LoadXML(_filePath);
            InitPlayerConfigs(_thisData);
        }
    }

    /// <summary>
    /// Fills playerConfigsData from the root's direct children, matched by element name. Unlisted
    /// names are ignored. A field whose element is absent keeps its current value, because the
    /// object is not reset first. Non-numeric text throws FormatException.
    /// </summary>
    private void InitPlayerConfigs(string xml)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        // ChildNodes can also hold comment or text nodes; their names match no case, so they are
        // skipped.
        XmlNodeList list = doc.DocumentElement.ChildNodes;

        foreach (XmlNode node in list)
        {
            switch (node.Name)
            {
                case "level":
                    playerConfigsData.level = XmlConvert.ToInt32(node.InnerText);
                    break;
                case "role":
                    playerConfigsData.role = XmlConvert.ToInt32(node.InnerText);
                    break;
                case "newLevel":
                    playerConfigsData.newLevel = XmlConvert.ToInt32(node.InnerText);
                    break;
                case "isPlaySound":
                    playerConfigsData.isPlaySound = XmlConvert.ToInt32(node.InnerText);
                    break;
                case "isPlayVibrates":
                    playerConfigsData.isPlayVibrates = XmlConvert.ToInt32(node.InnerText);
                    break;
                case "adsCoinsTimes":
                    playerConfigsData.adsCoinsTimes = XmlConvert.ToInt32(node.InnerText);
                    break;
                case "adsGiftTimes":
                    playerConfigsData.adsGiftTimes = XmlConvert.ToInt32(node.InnerText);
                    break;
                case "coinsGiftTimes":
                    playerConfigsData.coinsGiftTimes = XmlConvert.ToInt32(node.InnerText);
                    break;
                case "adsShieldTimes":
                    playerConfigsData.adsShieldTimes = XmlConvert.ToInt32(node.InnerText);
                    break;
                case "adsEnergyTimes":
                    playerConfigsData.adsEnergyTimes = XmlConvert.ToInt32(node.InnerText);
                    break;
                // The three timestamps are the only values parsed as 64-bit; every other field is
                // read as Int32.
                case "adsEnergyTimeStamp":
                    playerConfigsData.adsEnergyTimeStamp = XmlConvert.ToInt64(node.InnerText);
                    break;
                case "adsGiftTimeStamp":
                    playerConfigsData.adsGiftTimeStamp = XmlConvert.ToInt64(node.InnerText);
                    break;
                case "lastTimeStamp":
                    playerConfigsData.lastTimeStamp = XmlConvert.ToInt64(node.InnerText);
                    break;
                case "isNew":
                    playerConfigsData.isNew = XmlConvert.ToInt32(node.InnerText);
                    break;

            }
        }
    }

    /// <summary>
    /// Replaces the text of each known element in the file with the matching playerConfigsData
    /// field, then saves the result encrypted. Only elements already in the file are written: a
    /// field with no element in PlayerConfigs.dat is never stored, and no element is added.
    /// </summary>
    private void SavePlayerConfigs(string xml)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        XmlNodeList list = doc.DocumentElement.ChildNodes;
        foreach (XmlNode node in list)
        {
            switch (node.Name)
            {
                case "level":
                    node.InnerText = playerConfigsData.level.ToString();
                    break;
                case "role":
                    node.InnerText = playerConfigsData.role.ToString();
                    break;
                case "newLevel":
                    node.InnerText = playerConfigsData.newLevel.ToString();
                    break;
                case "isPlaySound":
                    node.InnerText = playerConfigsData.isPlaySound.ToString();
                    break;
                case "isPlayVibrates":
                    node.InnerText = playerConfigsData.isPlayVibrates.ToString();
                    break;
                case "adsCoinsTimes":
                    node.InnerText = playerConfigsData.adsCoinsTimes.ToString();
                    break;
                case "adsGiftTimes":
                    node.InnerText = playerConfigsData.adsGiftTimes.ToString();
                    break;
                case "coinsGiftTimes":
                    node.InnerText = playerConfigsData.coinsGiftTimes.ToString();
                    break;
                case "adsShieldTimes":
                    node.InnerText = playerConfigsData.adsShieldTimes.ToString();
                    break;
                case "adsEnergyTimes":
                    node.InnerText = playerConfigsData.adsEnergyTimes.ToString();
                    break;
                case "adsEnergyTimeStamp":
                    node.InnerText = playerConfigsData.adsEnergyTimeStamp.ToString();
                    break;
                case "adsGiftTimeStamp":
                    node.InnerText = playerConfigsData.adsGiftTimeStamp.ToString();
                    break;
                case "lastTimeStamp":
                    node.InnerText = playerConfigsData.lastTimeStamp.ToString();
                    break;
                case "isNew":
                    node.InnerText = playerConfigsData.isNew.ToString();
                    break;
            }
        }
        // The file name is written out again here, so it must stay in step with the name used in
        // PlayerConfigsXml.
        SaveXML(GetDataPath() + "/PlayerConfigs.dat", doc.OuterXml);
    }
    #endregion

    #region LevelStarDataXml
    //创造LevelStar的XML
    private void CreatLevelStarDataXml(string _xmlName)
    {
        // Builds the first star file: a Gen root holding one Level element per key of ReadXml's
        // m_LevelMapDataInfo. isPass, starNum and isGetReward all start at zero.
        XmlDocument doc = new XmlDocument();
        XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
        doc.AppendChild(xmldecl);
        XmlElement root = doc.CreateElement(string.Empty, "Gen", string.Empty);
        doc.AppendChild(root);
        XmlNode _root = doc.SelectSingleNode("Gen");

        foreach (int levelKey in Singleton<ReadXml>.GetInstance().m_LevelMapDataInfo.Keys)
        {
            XmlElement Level = doc.CreateElement("Level");

            XmlElement id = doc.CreateElement("id");
            // The id comes from the entry's own id field, not from levelKey. InitLevelStarData
            // keys the Hashtable by this written value.
            id.InnerText = Singleton<ReadXml>.GetInstance().m_LevelMapDataInfo[levelKey].id.ToString();
            Level.AppendChild(id);

            XmlElement isPass = doc.CreateElement("isPass");
            isPass.InnerText = "0";
            Level.AppendChild(isPass);

            XmlElement starNum = doc.CreateElement("starNum");
            starNum.InnerText = "0";
            Level.AppendChild(starNum);

            XmlElement isGetReward = doc.CreateElement("isGetReward");
            isGetReward.InnerText = "0";
            Level.AppendChild(isGetReward);

            _root.AppendChild(Level);
        }
        // Same two-step write as in Load: the plain XML is saved, then replaced by its encrypted
        // form in the block below.
        doc.Save(GetDataPath() + "/" + _xmlName);
        {
            StreamWriter sw = File.CreateText(GetDataPath() + "/" + _xmlName);
            sw.Write(Encrypt(doc.OuterXml));
            sw.Close();
        }
    }

    /// <summary>
    /// 读取或保存关卡星级数据
    /// </summary>
    public void LevelStarDataXml(OperationXMLType _type)
    {
        string name = "LevelStarData.dat";
        string _filePath = GetDataPath() + "/" + name;

        // SAVE writes the in-memory star records back into the existing file.
        if (_type == OperationXMLType.SAVE)
        {
            string _thisData = LoadXML(_filePath);
            SaveLevelStarData(_thisData);
        }
        else if (HasFile(_filePath))
        {
            string _thisData = LoadXML(_filePath);
            InitLevelStarData(_thisData);
            DetectionLoadComplete();
        }
        else
        {
            // Missing file: generate it, count progress, then read it back. The in-memory table
            // then comes from the same encrypted file a later launch will read.
            CreatLevelStarDataXml(name);
            DetectionLoadComplete();
            string _thisData = LoadXML(_filePath);
            InitLevelStarData(_thisData);
        }
    }

    /// <summary>
    /// Rebuilds m_levelStarData from every Level element under the root; GetElementsByTagName
    /// searches all descendants, not just direct children. Clearing first lets a second read
    /// replace the table. A repeated id in the file makes Hashtable.Add throw ArgumentException.
    /// </summary>
    private void InitLevelStarData(string xml)
    {
        m_levelStarData.Clear();
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        XmlElement root = doc.DocumentElement;
        XmlNodeList list = root.GetElementsByTagName("Level");

        foreach (XmlNode node in list)
        {
            LevelStarData levelSD = new LevelStarData();

            XmlNodeList LSDList = ((XmlElement)node).ChildNodes;

            foreach (XmlNode LSDNode in LSDList)
            {
                switch (LSDNode.Name)
                {
                    case "id":
                        levelSD.id = XmlConvert.ToInt32(LSDNode.InnerText);
                        break;
                    case "isPass":
                        levelSD.isPass = XmlConvert.ToInt32(LSDNode.InnerText);
                        break;
                    case "starNum":
                        levelSD.starNum = XmlConvert.ToInt32(LSDNode.InnerText);
                        break;
                    case "isGetReward":
                        levelSD.isGetReward = XmlConvert.ToInt32(LSDNode.InnerText);
                        break;
                }
            }

            //将查到的值复制到内存中
            m_levelStarData.Add(levelSD.id, levelSD);
        }
    }

    /// <summary>
    /// Walks the same Level elements and copies each value field from the in-memory record whose id
    /// was read just before it. An id in the file with no loaded record makes the lookup yield
    /// null, and the member access then throws NullReferenceException.
    /// </summary>
    private void SaveLevelStarData(string xml)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        XmlElement root = doc.DocumentElement;
        XmlNodeList list = root.GetElementsByTagName("Level");

        foreach (XmlNode node in list)
        {
            XmlNodeList LSDList = ((XmlElement)node).ChildNodes;
            foreach (XmlNode LSDNode in LSDList)
            {
                switch (LSDNode.Name)
                {
                    case "id":
                        // The id child must come before its value children, as in the generated
                        // file. Otherwise the values would be taken from the previous Level's id.
                        lSDid = XmlConvert.ToInt32(LSDNode.InnerText);
                        break;
                    case "isPass":
                        LSDNode.InnerText = GetLevelStarData(lSDid).isPass.ToString();
                        break;
                    case "starNum":
                        LSDNode.InnerText = GetLevelStarData(lSDid).starNum.ToString();
                        break;
                    case "isGetReward":
                        LSDNode.InnerText = GetLevelStarData(lSDid).isGetReward.ToString();
                        break;
                }
            }
        }
        SaveXML(GetDataPath() + "/LevelStarData.dat", doc.OuterXml);
    }

    //获取对应id的关卡星级数据
    public LevelStarData GetLevelStarData(int _id)
    {
        // Keys are ints boxed by InitLevelStarData, so an int argument matches by value. The
        // Hashtable indexer yields null for an id that was never loaded.
        return (LevelStarData)m_levelStarData[_id];
    }

    //获取关卡星级数据条数
    public int GetLevelStarDataHasKeyCount()
    {
        // Number of distinct level ids loaded; 0 before the first read.
        return m_levelStarData.Keys.Count;
    }
    #endregion

    #region RewardMapDataXml
    //创造 RewardMap的XML
    private void CreatRewardMapDataXml(string _xmlName)
    {
        // Builds the first reward-map file. Only every fifth level gets a record, and each record
        // is given a reward map in turn.
        XmlDocument doc = new XmlDocument();
        XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
        doc.AppendChild(xmldecl);
        XmlElement root = doc.CreateElement(string.Empty, "Gen", string.Empty);
        doc.AppendChild(root);
        XmlNode _root = doc.SelectSingleNode("Gen");

        // 1-based counter into ReadXml's m_rewardMap. It moves one step for each record and starts
        // over after the last map.
        int rewardMapIndex = 0;
        foreach (int levelKey in Singleton<ReadXml>.GetInstance().m_LevelMapDataInfo.Keys)
        {
            // Keys divisible by 5 get a record (key 0 too, if present), and the record id is
            // key+1. Example with level keys 1..15 and two reward maps: key 5 gives id 6 with map
            // 1, and key 10 gives id 11 with map 2. Key 15 pushes the index to 3, which wraps to
            // 1, giving id 16 with map 1.
            if (levelKey % 5 == 0)
            {
                Debug.Log(levelKey);
                rewardMapIndex++;
                // Wraps once the counter passes the number of reward maps, so m_rewardMap must
                // hold keys 1 through its count for the lookup below to find an entry.
                if (rewardMapIndex > Singleton<ReadXml>.GetInstance().m_rewardMap.Keys.Count)
                {
                    rewardMapIndex = 1;
                }
                XmlElement Level = doc.CreateElement("Level");

                XmlElement id = doc.CreateElement("id");
                id.InnerText = (levelKey + 1).ToString();
                Level.AppendChild(id);

                XmlElement isPass = doc.CreateElement("isPass");
                isPass.InnerText = "0";
                Level.AppendChild(isPass);

                XmlElement isAgainGetReward = doc.CreateElement("isAgainGetReward");
                isAgainGetReward.InnerText = "0";
                Level.AppendChild(isAgainGetReward);

                XmlElement rewardMapId = doc.CreateElement("rewardMapId");
                // The stored rewardMapId is the entry's id field, not the index used to find it.
                rewardMapId.InnerText = Singleton<ReadXml>.GetInstance().m_rewardMap[rewardMapIndex].id.ToString();
                Level.AppendChild(rewardMapId);

                _root.AppendChild(Level);
            }
        }
        doc.Save(GetDataPath() + "/" + _xmlName);
        {
            StreamWriter sw = File.CreateText(GetDataPath() + "/" + _xmlName);
            sw.Write(Encrypt(doc.OuterXml));
            sw.Close();
        }
    }

    /// <summary>
    /// 读取或保存宝箱地图数据
    /// </summary>
    public void RewardMapDataXml(OperationXMLType _type)
    {
        // SaveRewardMapData writes back to this same file name, which has to be kept in step with
        // it.
        string name = "RewardMapNewData.dat";
        string _filePath = GetDataPath() + "/" + name;

        if (_type == OperationXMLType.SAVE)
        {
            string _thisData = LoadXML(_filePath);
            SaveRewardMapData(_thisData);
        }
        else if (HasFile(_filePath))
        {
            string _thisData = LoadXML(_filePath);
            InitRewardMapData(_thisData);
            DetectionLoadComplete();
        }
        else
        {
            // Missing file: generate it, count progress, then read back the encrypted result, as
            // for the star data.
            CreatRewardMapDataXml(name);
            DetectionLoadComplete();
            string _thisData = LoadXML(_filePath);
            InitRewardMapData(_thisData);
        }
    }

    /// <summary>
    /// Same rebuild as InitLevelStarData, keyed by the id stored in each Level element (key+1 at
    /// creation). A repeated id throws ArgumentException.
    /// </summary>
    private void InitRewardMapData(string xml)
    {
        m_rewardMapData.Clear();
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        XmlElement root = doc.DocumentElement;
        XmlNodeList list = root.GetElementsByTagName("Level");

        foreach (XmlNode node in list)
        {
            RewardMapData rewardMapData = new RewardMapData();

            XmlNodeList LSDList = ((XmlElement)node).ChildNodes;

            foreach (XmlNode LSDNode in LSDList)
            {
                switch (LSDNode.Name)
                {
                    case "id":
                        rewardMapData.id = XmlConvert.ToInt32(LSDNode.InnerText);
                        break;
                    case "isPass":
                        rewardMapData.isPass = XmlConvert.ToInt32(LSDNode.InnerText);
                        break;
                    case "isAgainGetReward":
                        rewardMapData.isAgainGetReward = XmlConvert.ToInt32(LSDNode.InnerText);
                        break;
                    case "rewardMapId":
                        rewardMapData.rewardMapId = XmlConvert.ToInt32(LSDNode.InnerText);
                        break;
                }
            }

            //将查到的值复制到内存中
            m_rewardMapData.Add(rewardMapData.id, rewardMapData);
        }
    }

    /// <summary>
    /// Copies isPass, isAgainGetReward and rewardMapId from memory using the id read just before
    /// them, so a rewardMapId changed in memory is also stored.
    /// </summary>
    private void SaveRewardMapData(string xml)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        XmlElement root = doc.DocumentElement;
        XmlNodeList list = root.GetElementsByTagName("Level");

        foreach (XmlNode node in list)
        {
            XmlNodeList LSDList = ((XmlElement)node).ChildNodes;
            foreach (XmlNode LSDNode in LSDList)
            {
                switch (LSDNode.Name)
                {
                    case "id":
                        rMDid = XmlConvert.ToInt32(LSDNode.InnerText);
                        break;
                    case "isPass":
                        LSDNode.InnerText = GetRewardMapData(rMDid).isPass.ToString();
                        break;
                    case "isAgainGetReward":
                        LSDNode.InnerText = GetRewardMapData(rMDid).isAgainGetReward.ToString();
                        break;
                    case "rewardMapId":
                        LSDNode.InnerText = GetRewardMapData(rMDid).rewardMapId.ToString();
                        break;
                }
            }
        }
        SaveXML(GetDataPath() + "/RewardMapNewData.dat", doc.OuterXml);
    }

    //获取对应id的宝箱地图数据
    public RewardMapData GetRewardMapData(int _id)
    {
        // Yields null for an id that has no record. In the example above, ids 6, 11 and 16 have
        // records, while 7 does not.
        return (RewardMapData)m_rewardMapData[_id];
    }

    //获取全部宝箱地图数据
    public Hashtable GetRewardMapDataHass()
    {
        // Returns the live table, not a copy, so changes made through it are what
        // SaveRewardMapData writes.
        return m_rewardMapData;
    }
    #endregion

    #region RoleIsHaveDataXml
    //创造RoleIsHave的XML
    private void CreatRoleIsHaveDataXml(string _xmlName)
    {
        // Builds the first role file: one Role element per key of ReadXml's m_roleShop, with chips
        // 0 and isHave set only for role 1001.
        XmlDocument doc = new XmlDocument();
        XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
        doc.AppendChild(xmldecl);
        XmlElement root = doc.CreateElement(string.Empty, "Gen", string.Empty);
        doc.AppendChild(root);
        XmlNode _root = doc.SelectSingleNode("Gen");

        foreach (int roleId in Singleton<ReadXml>.GetInstance().m_roleShop.Keys)
        {
            XmlElement Groups = doc.CreateElement("Role");

            XmlElement id = doc.CreateElement("id");
            // The role id is the m_roleShop key itself, which InitRoleIsHaveData uses as its
            // Hashtable key.
            id.InnerText = roleId.ToString();
            Groups.AppendChild(id);

            XmlElement isHave = doc.CreateElement("isHave");
            //1001是默认开启的
            if (roleId == 1001)
            {
                isHave.InnerText = "1";
            }
            else
            {
                isHave.InnerText = "0";
            }
            Groups.AppendChild(isHave);

            XmlElement chips = doc.CreateElement("chips");
            chips.InnerText = "0";
            Groups.AppendChild(chips);

            _root.AppendChild(Groups);
        }
        doc.Save(GetDataPath() + "/" + _xmlName);
        {
            StreamWriter sw = File.CreateText(GetDataPath() + "/" + _xmlName);
            sw.Write(Encrypt(doc.OuterXml));
            sw.Close();
        }
    }

    /// <summary>
    /// 读取或保存角色获得数据
    /// </summary>
    public void RoleIsHaveDataXml(OperationXMLType _type)
    {
        string name = "RoleIsHaveData.dat";
        string _filePath = GetDataPath() + "/" + name;

        // SAVE writes the in-memory role records into the existing file; the file must already
        // exist.
        if (_type == OperationXMLType.SAVE)
        {
            string _thisData = LoadXML(_filePath);
            SaveRoleIsHaveData(_thisData);
        }
        else if (HasFile(_filePath))
        {
            string _thisData = LoadXML(_filePath);
            InitRoleIsHaveData(_thisData);
            DetectionLoadComplete();
        }
        else
        {
            // Missing file: generate it, count progress, then read back the encrypted result.
            CreatRoleIsHaveDataXml(name);
            DetectionLoadComplete();
            string _thisData = LoadXML(_filePath);
            InitRoleIsHaveData(_thisData);
        }
    }

    /// <summary>
    /// Rebuilds m_roleIsHaveData from every Role element, keyed by its id. It is cleared first so a
    /// re-read replaces the table, and a repeated id throws ArgumentException.
    /// </summary>
    private void InitRoleIsHaveData(string xml)
    {
        m_roleIsHaveData.Clear();
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        XmlElement root = doc.DocumentElement;
        XmlNodeList list = root.GetElementsByTagName("Role");

        foreach (XmlNode node in list)
        {
            RoleIsHaveData roleIHD = new RoleIsHaveData();

            XmlNodeList GList = ((XmlElement)node).ChildNodes;

            foreach (XmlNode GNode in GList)
            {
                switch (GNode.Name)
                {
                    case "id":
                        roleIHD.id = XmlConvert.ToInt32(GNode.InnerText);
                        break;
                    case "isHave":
                        roleIHD.isHave = XmlConvert.ToInt32(GNode.InnerText);
                        break;
                    case "chips":
                        roleIHD.chips = XmlConvert.ToInt32(GNode.InnerText);
                        break;
                }
            }

            //将查到的值复制到内存中
            m_roleIsHaveData.Add(roleIHD.id, roleIHD);
        }
    }

    /// <summary>
    /// Writes isHave and chips back using the id cursor rIHD. An id in the file with no loaded
    /// record throws NullReferenceException, as in the other save methods.
    /// </summary>
    private void SaveRoleIsHaveData(string xml)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        XmlElement root = doc.DocumentElement;
        XmlNodeList list = root.GetElementsByTagName("Role");

        foreach (XmlNode node in list)
        {
            XmlNodeList GList = ((XmlElement)node).ChildNodes;
            foreach (XmlNode GNode in GList)
            {
                switch (GNode.Name)
                {
                    case "id":
                        rIHD = XmlConvert.ToInt32(GNode.InnerText);
                        break;
                    case "isHave":
                        GNode.InnerText = GetRoleIsHaveData(rIHD).isHave.ToString();
                        break;
                    case "chips":
                        GNode.InnerText = GetRoleIsHaveData(rIHD).chips.ToString();
                        break;
                }
            }
        }
        SaveXML(GetDataPath() + "/RoleIsHaveData.dat", doc.OuterXml);
    }

    //获取对应id的角色获得数据
    public RoleIsHaveData GetRoleIsHaveData(int _id)
    {
        // Yields null for a role id that was never loaded.
        return (RoleIsHaveData)m_roleIsHaveData[_id];
    }
    #endregion

    #region ItemsPropDataXml
    //创造 ItemPropData的XML
    private void CreatItemsPropDataXml(string _xmlName)
    {
        // Builds the first prop file: one Item element per key of ReadXml's m_powerUpsShop.
        XmlDocument doc = new XmlDocument();
        XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
        doc.AppendChild(xmldecl);
        XmlElement root = doc.CreateElement(string.Empty, "Gen", string.Empty);
        doc.AppendChild(root);
        XmlNode _root = doc.SelectSingleNode("Gen");

        foreach (int propId in Singleton<ReadXml>.GetInstance().m_powerUpsShop.Keys)
        {
            XmlElement Item = doc.CreateElement("Item");

            XmlElement id = doc.CreateElement("id");
            id.InnerText = propId.ToString();
            Item.AppendChild(id);

            XmlElement number = doc.CreateElement("number");
            // Starting counts come from the BaseConfigs prop constants: energy 10, shield 1, coins
            // 100, and 0 for any other prop. Case labels must be compile-time constants, so these
            // BaseConfigs members are const.
            switch (propId)
            {
                case BaseConfigs.PROP_ENERGY:
                    number.InnerText = "10";
                    break;
                case BaseConfigs.PROP_SHIELD:
                    number.InnerText = "1";
                    break;
                case BaseConfigs.PROP_COINS:
                    number.InnerText = "100";
                    break;
                default:
                    number.InnerText = "0";
                    break;
            }
            Item.AppendChild(number);

            XmlElement isOnceBuy = doc.CreateElement("isOnceBuy");
            //2004默认标记为单次购买
            if (propId == BaseConfigs.PROP_REMOVEADS)
            {
                isOnceBuy.InnerText = "1";
            }
            else
            {
                isOnceBuy.InnerText = "0";
            }
            Item.AppendChild(isOnceBuy);

            // isHave starts at 0 for every prop, including the one marked as a single purchase.
            XmlElement isHave = doc.CreateElement("isHave");
            isHave.InnerText = "0";
            Item.AppendChild(isHave);

            _root.AppendChild(Item);
        }
        doc.Save(GetDataPath() + "/" + _xmlName);
        {
            StreamWriter sw = File.CreateText(GetDataPath() + "/" + _xmlName);
            sw.Write(Encrypt(doc.OuterXml));
            sw.Close();
        }
    }

    /// <summary>
    /// 读取或保存道具购买数据
    /// </summary>
    public void ItemsPropDataXml(OperationXMLType _type)
    {
        string name = "ItemsPropData.dat";
        string _filePath = GetDataPath() + "/" + name;

        // SAVE writes the in-memory prop records into the existing file; the file must already
        // exist.
        if (_type == OperationXMLType.SAVE)
        {
            string _thisData = LoadXML(_filePath);
            SaveItemsPropData(_thisData);
        }
        else if (HasFile(_filePath))
        {
            string _thisData = LoadXML(_filePath);
            InitItemsPropData(_thisData);
            DetectionLoadComplete();
        }
        else
        {
            // Missing file: generate it, count progress, then read back the encrypted result.
            CreatItemsPropDataXml(name);
            DetectionLoadComplete();
            string _thisData = LoadXML(_filePath);
            InitItemsPropData(_thisData);
        }
    }

    /// <summary>
    /// Rebuilds m_itemsPropData from every Item element, keyed by id. This file's elements are
    /// named Item, as in the level-give file, but each is parsed from its own file, so the two
    /// never mix.
    /// </summary>
    private void InitItemsPropData(string xml)
    {
        m_itemsPropData.Clear();
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        XmlElement root = doc.DocumentElement;
        XmlNodeList list = root.GetElementsByTagName("Item");

        foreach (XmlNode node in list)
        {
            ItemPropData itemPD = new ItemPropData();

            XmlNodeList IPDList = ((XmlElement)node).ChildNodes;

            foreach (XmlNode IPDNode in IPDList)
            {
                switch (IPDNode.Name)
                {
                    case "id":
                        itemPD.id = XmlConvert.ToInt32(IPDNode.InnerText);
                        break;
                    case "number":
                        itemPD.number = XmlConvert.ToInt32(IPDNode.InnerText);
                        break;
                    case "isOnceBuy":
                        itemPD.isOnceBuy = XmlConvert.ToInt32(IPDNode.InnerText);
                        break;
                    case "isHave":
                        itemPD.isHave = XmlConvert.ToInt32(IPDNode.InnerText);
                        break;
                }
            }

            //将查到的值复制到内存中
            m_itemsPropData.Add(itemPD.id, itemPD);
        }
    }

    /// <summary>
    /// Copies number, isOnceBuy and isHave from memory using the id cursor iPD read just before
    /// them. An unknown id throws NullReferenceException.
    /// </summary>
    private void SaveItemsPropData(string xml)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        XmlElement root = doc.DocumentElement;
        XmlNodeList list = root.GetElementsByTagName("Item");

        foreach (XmlNode node in list)
        {
            XmlNodeList IPDList = ((XmlElement)node).ChildNodes;
            foreach (XmlNode IPDNode in IPDList)
            {
                switch (IPDNode.Name)
                {
                    case "id":
                        iPD = XmlConvert.ToInt32(IPDNode.InnerText);
                        break;
                    case "number":
                        IPDNode.InnerText = GetItemsPropData(iPD).number.ToString();
                        break;
                    case "isOnceBuy":
                        IPDNode.InnerText = GetItemsPropData(iPD).isOnceBuy.ToString();
                        break;
                    case "isHave":
                        IPDNode.InnerText = GetItemsPropData(iPD).isHave.ToString();
                        break;
                }
            }
        }
        SaveXML(GetDataPath() + "/ItemsPropData.dat", doc.OuterXml);
    }

    //获取对应id的道具数据
    public ItemPropData GetItemsPropData(int _id)
    {
        // Yields null for a prop id that was never loaded.
        return (ItemPropData)m_itemsPropData[_id];
    }
    #endregion

    #region LevelGiveDataXml
    //创造 LevelGiveData的XML
    private void CreatLevelGiveDataXml(string _xmlName)
    {
        // Builds the first level-give file: one Item element per key of ReadXml's m_levelGive,
        // with times starting at 0.
        XmlDocument doc = new XmlDocument();
        XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
        doc.AppendChild(xmldecl);
        XmlElement root = doc.CreateElement(string.Empty, "Gen", string.Empty);
        doc.AppendChild(root);
        XmlNode _root = doc.SelectSingleNode("Gen");

        foreach (int levelGiveKey in Singleton<ReadXml>.GetInstance().m_levelGive.Keys)
        {
            XmlElement Item = doc.CreateElement("Item");

            XmlElement id = doc.CreateElement("id");
            id.InnerText = levelGiveKey.ToString();
            Item.AppendChild(id);

            XmlElement times = doc.CreateElement("times");
            times.InnerText = "0";
            Item.AppendChild(times);

            _root.AppendChild(Item);
        }
        doc.Save(GetDataPath() + "/" + _xmlName);
        {
            StreamWriter sw = File.CreateText(GetDataPath() + "/" + _xmlName);
            sw.Write(Encrypt(doc.OuterXml));
            sw.Close();
        }
    }

    /// <summary>
    /// 读取或保存关卡赠送次数数据
    /// </summary>
    public void LevelGiveDataXml(OperationXMLType _type)
    {
        string name = "LevelGiveNewData.dat";
        string _filePath = GetDataPath() + "/" + name;

        // SAVE writes the in-memory give counts into the existing file; the file must already
        // exist.
        if (_type == OperationXMLType.SAVE)
        {
            string _thisData = LoadXML(_filePath);
            SaveLevelGiveData(_thisData);
        }
        else if (HasFile(_filePath))
        {
            string _thisData = LoadXML(_filePath);
            InitLevelGiveData(_thisData);
            DetectionLoadComplete();
        }
        else
        {
            // Missing file: generate it, count progress, then read back the result. When this is
            // the sixth read, isLoaded becomes true here, just before the table is filled; both
            // steps finish before the method returns.
            CreatLevelGiveDataXml(name);
            DetectionLoadComplete();
            string _thisData = LoadXML(_filePath);
            InitLevelGiveData(_thisData);
        }
    }

    /// <summary>
    /// Rebuilds m_levelGiveData from every Item element, keyed by id. It is cleared first so a
    /// re-read replaces the table, and a repeated id throws ArgumentException.
    /// </summary>
    private void InitLevelGiveData(string xml)
    {
        m_levelGiveData.Clear();
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        XmlElement root = doc.DocumentElement;
        XmlNodeList list = root.GetElementsByTagName("Item");

        foreach (XmlNode node in list)
        {
            LevelGiveData levelGD = new LevelGiveData();

            XmlNodeList LGDList = ((XmlElement)node).ChildNodes;

            foreach (XmlNode LGDNode in LGDList)
            {
                switch (LGDNode.Name)
                {
                    case "id":
                        levelGD.id = XmlConvert.ToInt32(LGDNode.InnerText);
                        break;
                    case "times":
                        levelGD.times = XmlConvert.ToInt32(LGDNode.InnerText);
                        break;
                }
            }

            //将查到的值复制到内存中
            m_levelGiveData.Add(levelGD.id, levelGD);
        }
    }

    /// <summary>
    /// Writes each times value back using the id cursor lGD read just before it. An id in the file
    /// with no loaded record throws NullReferenceException.
    /// </summary>
    private void SaveLevelGiveData(string xml)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        XmlElement root = doc.DocumentElement;
        XmlNodeList list = root.GetElementsByTagName("Item");

        foreach (XmlNode node in list)
        {
            XmlNodeList LGDList = ((XmlElement)node).ChildNodes;
            foreach (XmlNode LGDNode in LGDList)
            {
                switch (LGDNode.Name)
                {
                    case "id":
                        lGD = XmlConvert.ToInt32(LGDNode.InnerText);
                        break;
                    case "times":
                        LGDNode.InnerText = GetLevelGiveData(lGD).times.ToString();
                        break;
                }
            }
        }
        // The file name matches the one used in LevelGiveDataXml, so reads and saves stay on the
        // same file.
        SaveXML(GetDataPath() + "/LevelGiveNewData.dat", doc.OuterXml);
    }

    //获取对应id的关卡赠送数据
    public LevelGiveData GetLevelGiveData(int _id)
    {
        // Yields null for an id that was never loaded.
        return (LevelGiveData)m_levelGiveData[_id];
    }
    #endregion
}
