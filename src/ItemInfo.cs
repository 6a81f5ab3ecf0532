/*
 * Holds scene-wide game data behind a static instance: Awake loads two comma-separated text
 * tables, cards into IteminfoDict and dialogue into a private plot table, with lookups by id. It
 * also handles volume through a slider, card upgrades paid from the player's money, and a binary
 * save file built from fields of the referenced Player, RotateCard, Steor and Guanka_UI
 * components. Loading deserializes that file and writes the values back, either in full or only
 * library, money, deck and rewards.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;

public class ItemInfo : MonoBehaviour
{
    public static ItemInfo _instance;
    public TextAsset itemInfoText;
    public TextAsset itemInfo_enemyText;
    public AudioSource ase;
    public Slider sld;
    public float Sound_intensity;//声音大小
    public RotateCard rc;
    public Player pl;
    public Steor steor;
    public Guanka_UI gu;
    public GameObject Xinxi_ui;
    public GameObject Num_txt;
    /// <summary>
    /// Awake runs before any Start, so other components can use _instance and both tables from
    /// their own Start.
    /// </summary>
    void Awake()
    {
        _instance = this;
        InitItemInfoDict();
        Initplot();
    }

    public Dictionary<int, Items> IteminfoDict = new Dictionary<int, Items>();
    private Dictionary<int, plot> infoDict_plot = new Dictionary<int, plot>();


    /// <summary>
    /// Upgrades only while entry i's itemdamage is below the player's level; the cost, itemdamage
    /// times 50, is taken first and refunded if money goes negative. Example: itemdamage 3, Lv 5,
    /// money 100 gives -50, so 150 is returned and the message panel opens; with money 200 it ends
    /// at 50 and entries 1 and 326 each gain one.
    /// </summary>
    public void Dicupdate(int i)
    {
        if (IteminfoDict[i].itemdamage < pl.Lv)
        {
            pl.money -= IteminfoDict[i].itemdamage * 50;
            if (pl.money >= 0)
            {
                IteminfoDict[1].itemdamage++;
                IteminfoDict[326].itemdamage++;
            }
            else
            {
                pl.money += IteminfoDict[i].itemdamage * 50;
                Xinxi_ui.SetActive(true);
                Xinxi_ui.GetComponent<Xinxi_ui>().text.text = "金币不足";
            }
        }
        else
        {
            Xinxi_ui.SetActive(true);
            Xinxi_ui.GetComponent<Xinxi_ui>().text.text = "你的等级不足";
        }
    }
    /// <summary>
    /// Mode 0 copies the slider value into the stored intensity and the AudioSource; any other
    /// value pushes the stored intensity back onto both.
    /// </summary>
    public void SoundNum(int i)
    {
        if (i == 0)
        {
            Sound_intensity = ase.volume = sld.value;
        }
        else
        {
            ase.volume = sld.value = Sound_intensity;
        }
    }
    public Items GetItemInfoById(int id)
    {
        Items item = null;
        IteminfoDict.TryGetValue(id, out item);
        return item;
    }
    public plot GetplotInfoById(int id)
    {
        plot item = null;
        infoDict_plot.TryGetValue(id, out item);
        return item;
    }
    //获取.csv卡片表单
    void InitItemInfoDict()
    {
        // Splits on newline only, then skips any line equal to the first (header) line, lines
        // starting with an asterisk and blank lines; the rest need ten columns in Items field
        // order, and a repeated id or a non-numeric field throws.
        string[] itemInfoStr = itemInfoText.text.Split('\n');

        foreach (string str in itemInfoStr)
        {
            if (str != itemInfoStr[0])
            {
                if (!str.StartsWith('*'))
                {
                    if (str.Trim() != "")
                    {
                        string[] strInfoStrArr = str.Split(',');
                        Items itemInfo = new Items();
                        itemInfo.id = int.Parse(strInfoStrArr[0]);
                        itemInfo.itemname = strInfoStrArr[1];
                        itemInfo.itemtype = int.Parse(strInfoStrArr[2]);
                        itemInfo.itemdamage = float.Parse(strInfoStrArr[3]);
                        itemInfo.itembase = strInfoStrArr[4];
                        itemInfo.itemmoney = strInfoStrArr[5];
                        itemInfo.itemmagic = float.Parse(strInfoStrArr[6]);
                        itemInfo.target = int.Parse(strInfoStrArr[7]);
                        itemInfo.num = int.Parse(strInfoStrArr[8]);
                        itemInfo.priority = int.Parse(strInfoStrArr[9]);
                        IteminfoDict.Add(itemInfo.id, itemInfo);
                    }
                }
            }
        }
    }
    //获取.csv对白表单
    void Initplot()
    {
        // No header or asterisk lines are skipped here: every non-blank line must start with a
        // numeric id and have at least three columns.
        string[] itemInfoStr = itemInfo_enemyText.text.Split('\n');
        foreach (string str in itemInfoStr)
        {
            if (str.Trim() == "") continue;
            string[] strInfoStrArr = str.Split(',');
            plot plotInfo = new plot();
            plotInfo.id = int.Parse(strInfoStrArr[0]);
            plotInfo.name = strInfoStrArr[1];
            plotInfo.icontent = strInfoStrArr[2];
            infoDict_plot.Add(plotInfo.id, plotInfo);
        }
    }
    #region Save
    /// <summary>
    /// Entry 1's itemdamage is stored as pugong_damage; SetGame writes that value back to both
    /// entries 1 and 326.
    /// </summary>
    Save CreateSaveGo()
    {
        Save save = new Save()
        {
            cardspeed = rc.gm.cardplayspeed,
            librarys = rc.librarys,
            Gk_reward = gu.Gk_Reward,
            pugong_damage = IteminfoDict[1].itemdamage,
            deck = rc.deck,
            goods_id = steor.goods_id,
            money = pl.money,
            delnum = pl.delnum,
            hp_max = pl.hpold_max,
            mp_max = pl.mpold_max,
            State_start = pl.State_Start,
            playid = pl.id,
            Lv = pl.Lv,
            ex = pl.ex,
            ex_max = pl.ex_max,
            speed = pl.speed,
            mycard_num = pl.mycard_num,
            mycardstart_num = pl.mycardstart_num,
            Gklock = gu.Gklock,
            Fblock = gu.Fblock,
            Gkcompler = gu.Gkcompler,
            Sound_intensity = Sound_intensity//声音
        };
        return save;
    }
    //保存数据
    public void SaveGame()
    {
        SaveByBin();
    }
    //读取
    public void LoadGame(bool a)
    {
        // The finally block runs even when loading throws, so card counts drop by every library
        // entry's num either way, and the exception still reaches the caller.
        try
        {
            LoadByBin( a);
        }
        finally
        {
            for (int j = 0; j < rc.librarys.Count; j++)
            {
                IteminfoDict[rc.librarys[j].cardid].num -= rc.librarys[j].num;
            }
        }

    }
    //读取数据
    void SetGame(Save save, bool a)
    {
        // True restores only library, money, deck and rewards; false restores the full player and
        // progress state. Both then apply card speed and sound.
        if (a == true)
        {
            rc.librarys = save.librarys;
            pl.money = save.money;
            rc.deck = save.deck;
            gu.Gk_Reward = save.Gk_reward;
        }
        else
        {
            rc.librarys = save.librarys;
            IteminfoDict[326].itemdamage = IteminfoDict[1].itemdamage = save.pugong_damage;
            pl.money = save.money;
            pl.id = save.playid;
            pl.delnum = save.delnum;
            pl.hpold_max = save.hp_max;
            pl.mpold_max = save.mp_max;
            pl.State_Start = save.State_start;
            pl.Lv = save.Lv;
            pl.ex = save.ex;
            pl.ex_max = save.ex_max;
            pl.speed = save.speed;
            pl.mycard_num = save.mycard_num;
            pl.mycardstart_num = save.mycardstart_num;
            // Copies only as many entries as the shorter list holds, so scene lists keep their
            // length: with 5 scene entries and 3 saved, indices 0 to 2 are overwritten and 3 and 4
            // keep their scene values.
            if (gu.Gklock.Count > save.Gklock.Count)
            {
                
                    for (int i = 0; i < save.Gklock.Count; i++)
                    {
                        gu.Gklock[i] = save.Gklock[i];
                    }
                
            }
            else
            {
                    for (int i = 0; i < gu.Gklock.Count; i++)
                    {
                        gu.Gklock[i] = save.Gklock[i];
                    }
            }
            if (gu.Fblock.Count > save.Fblock.Count)
            {
                for (int i = 0; i < save.Fblock.Count; i++)
                {
                    gu.Fblock[i]=save.Fblock[i];
                }
            }
            else
            {
                for (int i = 0; i < gu.Fblock.Count; i++)
                {
                    gu.Fblock[i] = save.Fblock[i];
                }
            }
            if (gu.Gkcompler.Count>save.Gkcompler.Count)
            {
                for (int i = 0; i < save.Gkcompler.Count; i++)
                {
                    gu.Gkcompler[i] =save.Gkcompler[i];
                }
            }
            else
            {
                for (int i = 0; i < gu.Gkcompler.Count; i++)
                {
                    gu.Gkcompler[i] = save.Gkcompler[i];
                }
            }
            // Gk_reward is a struct, so each assignment replaces the whole element.
            if (gu.Gk_Reward.Count > save.Gk_reward.Count)
            {
                for (int i = 0; i < save.Gk_reward.Count; i++)
                {
                   
                        gu.Gk_Reward[i] = save.Gk_reward[i];
                }
            }
            else
            {
                for (int i = 0; i < gu.Gk_Reward.Count; i++)
                {
                    gu.Gk_Reward[i] = save.Gk_reward[i];
                }
            }
            rc.deck = save.deck;
            steor.goods_id = save.goods_id;
        }
        rc.gm.cardplayspeed = save.cardspeed;
        // Scaled so a card speed of 2.5 puts the slider at 1.
        rc.gm.sld.value = save.cardspeed / 2.5f;
        Sound_intensity = save.Sound_intensity;
        SoundNum(1);
    }
    //用bin方式保存数据
    void SaveByBin()
    {
        Save save = CreateSaveGo();                                                                             //调用存储方法                                                                                                                        //设置序列化类，用于将一个类存储到文件内
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file;
        // Android writes under persistentDataPath; elsewhere the Resources folder under dataPath
        // is created if missing, and File.Create overwrites any earlier save.
        if(Application.platform ==RuntimePlatform.Android)
        file = File.Create(Application.persistentDataPath + "/Bybin.txt");
        else
            file = File.Create(Directory.CreateDirectory(Application.dataPath + "/Resources").FullName + "/Bybin.txt");
        bf.Serialize(file, save);                           
        file.Close();
    }
    //用bin方式读取数据
    void LoadByBin(bool a)
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file;
        // Reads from the same two locations SaveByBin writes; File.Open throws if no save exists
        // yet.
        if (Application.platform == RuntimePlatform.Android)
            file = File.Open(Application.persistentDataPath + "/Bybin.txt", FileMode.Open);
        else
            file = File.Open(Application.dataPath + "/Resources/Bybin.txt", FileMode.Open);
        Save save;
        // The stream is closed even if deserialization fails, and SetGame runs only after a
        // successful read.
        try
        {
            save = (Save)bf.Deserialize(file);
        }
        finally
        {
            file.Close();
        }
        SetGame(save,a);
    }
    #endregion
}

/// <summary>
/// One row of the card table; fields follow CSV columns 0 to 9, and num is lowered by library
/// counts after each load.
/// </summary>
public class Items
{
    public int id;
    public string itemname;
    public int itemtype;
    public float itemdamage;
    public string itembase;
    public string itemmoney;
    public float itemmagic;
    public int target;
    public int num;
    public int priority;
}
public class plot
{
    public int id;
    public string name;
    public string icontent;
}
/// <summary>
/// Serializable wrapper so a list of enemy objects can be stored as a single element in Unity's
/// serialized data.
/// </summary>
[System.Serializable]
public class Gk_enemy
{
    public List<GameObject> EnemysList;
}
