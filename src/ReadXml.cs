/*
 * Reads the game's configuration tables from the XML files in Resources/Xml. Each table file holds
 * one element per row, whose attributes are the row's fields (the "id" attribute is its key); a
 * map file holds one element per map, with an "id" attribute and one <row> of space-separated cell
 * codes per map row, top row first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using UnityEngine;

/// <summary>
/// 读取配置表
/// </summary>
public class ReadXml : Singleton<ReadXml>
{
    public Dictionary<int, LevelMapDataInfo> m_loadMap = new Dictionary<int, LevelMapDataInfo>();
    public Dictionary<int, LevelMapDataInfo> m_LevelMapDataInfo = new Dictionary<int, LevelMapDataInfo>();
    public Dictionary<int, LevelMapDataInfo> m_rewardMap = new Dictionary<int, LevelMapDataInfo>();
    public Dictionary<int, RoleShopData> m_roleShop = new Dictionary<int, RoleShopData>();
    public Dictionary<int, PowerUpsShopData> m_powerUpsShop = new Dictionary<int, PowerUpsShopData>();
    public Dictionary<int, LuckDrawConfigData> m_luckDrawCofig = new Dictionary<int, LuckDrawConfigData>();
    public Dictionary<int, LevelGiveConfigData> m_levelGive = new Dictionary<int, LevelGiveConfigData>();
    public Dictionary<int, TaskData> m_task = new Dictionary<int, TaskData>();

    /// <summary>
    /// 载入全部配置表
    /// </summary>
    public void LoadAllXml()
    {
        LoadMap("Xml/LoadMap", m_loadMap);
        LoadMap("Xml/LevelMap", m_LevelMapDataInfo);
        LoadMap("Xml/RewardMap", m_rewardMap);
        LoadTable("Xml/RoleShop", m_roleShop);
        LoadTable("Xml/PowerUpsShop", m_powerUpsShop);
        LoadTable("Xml/LuckDraw", m_luckDrawCofig);
        LoadTable("Xml/LevelGive", m_levelGive);
        LoadTable("Xml/Task", m_task);
    }

    private XmlNodeList LoadNodes(string _path)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml((Resources.Load(_path, typeof(TextAsset)) as TextAsset).text);
        return doc.DocumentElement.SelectNodes("*");
    }

    private void LoadMap(string _path, Dictionary<int, LevelMapDataInfo> _table)
    {
        _table.Clear();
        foreach (XmlElement node in LoadNodes(_path))
        {
            LevelMapDataInfo info = new LevelMapDataInfo();
            info.id = int.Parse(node.GetAttribute("id"));
            XmlNodeList rows = node.SelectNodes("row");
            info.itemList = new int[rows.Count][];
            for (int i = 0; i < rows.Count; i++)
            {
                info.itemList[i] = Array.ConvertAll(rows[i].InnerText.Split((char[])null, StringSplitOptions.RemoveEmptyEntries), int.Parse);
            }
            _table.Add(info.id, info);
        }
    }

    private void LoadTable<T>(string _path, Dictionary<int, T> _table) where T : new()
    {
        _table.Clear();
        foreach (XmlElement node in LoadNodes(_path))
        {
            T item = new T();
            foreach (XmlAttribute attr in node.Attributes)
            {
                FieldInfo field = typeof(T).GetField(attr.Name);
                field.SetValue(item, Convert.ChangeType(attr.Value, field.FieldType, CultureInfo.InvariantCulture));
            }
            _table.Add(int.Parse(node.GetAttribute("id")), item);
        }
    }
}
