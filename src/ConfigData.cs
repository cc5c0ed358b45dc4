using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using configData;

/// <summary>
/// Gun, role and enemy tables, indexed [id][level]; read from Resources/ConfigData.txt at first use.
/// Levels are 1-based, so index 0 holds a copy of the level 1 row; ids with no rows hold an empty list.
/// </summary>
public class ConfigData
{
    private static ConfigData instance;

    public List<List<GunConfigRow>> gunConfigData = new List<List<GunConfigRow>>();
    public List<List<RoleConfigRow>> roleConfigData = new List<List<RoleConfigRow>>();
    public List<List<EnemyConfigRow>> enemyConfigdata = new List<List<EnemyConfigRow>>();

    public static ConfigData Instance()
    {
        if (instance == null)
        {
            instance = new ConfigData();
            instance.Load(Resources.Load<TextAsset>("ConfigData").text);
        }
        return instance;
    }

    // 每行: 表名,id,level,字段...; '#' 开头为注释
    private void Load(string text)
    {
        foreach (string raw in text.Split('\n'))
        {
            string line = raw.Trim();
            if (line.Length == 0 || line[0] == '#')
                continue;
            string[] c = line.Split(',');
            int id = int.Parse(c[1]);
            int level = int.Parse(c[2]);
            switch (c[0])
            {
                case "gun":
                    Put(gunConfigData, id, level, new GunConfigRow
                    {
                        damage = int.Parse(c[3]),
                        bulletMaxNum = int.Parse(c[4]),
                        headDamage = F(c[5]),
                        shieldDamage = F(c[6]),
                        damageRadius = F(c[7]),
                        shrapnelNum = int.Parse(c[8]),
                        throughNum = int.Parse(c[9]),
                        costCoin = int.Parse(c[10]),
                        costDiamond = int.Parse(c[11])
                    });
                    break;
                case "role":
                    Put(roleConfigData, id, level, new RoleConfigRow { life = int.Parse(c[3]), ep = F(c[4]), iceSkillReducePercent = F(c[5]) });
                    break;
                case "enemy":
                    Put(enemyConfigdata, id, level, new EnemyConfigRow { atk = F(c[3]), hp = F(c[4]) });
                    break;
            }
        }
    }

    // Rows come in level order; slots below the first level get that level's row.
    private static void Put<T>(List<List<T>> table, int id, int level, T row)
    {
        while (table.Count <= id)
            table.Add(new List<T>());
        while (table[id].Count <= level)
            table[id].Add(row);
    }

    private static float F(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}
