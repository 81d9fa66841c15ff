/*
 * Stores game data as one line of bracketed key,value pairs in a text file under the persistent
 * data path, and loads the last non-empty line back into Dic. SetGameData updates a known key and
 * appends a line rebuilt from Keys and Dic, or writes default values when it must create the file.
 * GetGameData needs that file to exist.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
public static class GameData
{
    public static int GameLevel;

    /// <summary>
    /// Key order for serialization; only GetGameData adds to it, once per comma read, so repeated
    /// loads add duplicates.
    /// </summary>
    static List<string> Keys = new List<string>();
    public static Dictionary<string, string> Dic = new Dictionary<string, string>();
    public static void SetGameData(string key, string value)
    {
        Debug.Log(key + " ; " + value);
        //首次检查是否有相应的key，如果有，修改值。这样就不用再读档重新赋值或者修改赋值直接写档了。
        for (int i = 0; i < Dic.Count; i++)
        {
            if (Dic.ContainsKey(key))
            {
                Dic[key] = value;
                break;
            }
        }

        string str = "";

        // Walks Keys by position up to Dic.Count, e.g. Keys [Level1] with Dic[Level1]="0" gives
        // "[Level1,0]".
        for (int i = 0; i < Dic.Count; i++)
        {
            str += "[";
            str += Keys[i];
            str += ",";
            str += Dic[Keys[i]];
            str += "]";
        }



        FileInfo file = new FileInfo(Application.persistentDataPath + "\\WuXiaData.txt");
       StreamWriter write;
        //不存在时，创建档案，这是一定会尝试执行到的，如果已经存在会自动略过。
        if (!file.Exists)
        {
             write = file.CreateText();
            str = "[FirstGame,false][Level1,0][Level2,0][Level3,0][Level4,0][Level1Full,false][Level2Full,false][Level3Full,false][Level4Full,false]";
        }
        else 
        {
             // Appending adds one line per call; GetGameData keeps only the last non-empty line.
             write = file.AppendText();
        }
        write.WriteLine(str);
        write.Flush();
        write.Close();
        write.Dispose();

    }
    public static void  GetGameData()
    {
        //声明存档位置，打开档案读取
        StreamReader file = File.OpenText(Application.persistentDataPath + "\\WuXiaData.txt");
        string s = null;
        string readStr = null;
        // If every line is empty, readStr stays null and the parse below throws.
        do
        {
            //转存
            s = file.ReadLine();
            if (s != null && s != "" && s.Length > 0)
            {
                readStr = s;
            }
            Debug.Log(s);

        } while (s != null);
        //关闭file资源
        file.Close();
        file.Dispose();

        //将文档中的Key和Value存储到字典中
        string temp = "";
        int index = 0;
        string key = "";
        string value = "";
        bool inBracket = false;

        // Pairs are read between '[' and ']': characters outside brackets are skipped, ',' closes
        // the key and ']' stores the value.
        while (index < readStr.Length)
        {
            if (readStr[index] == '[')
            {

                inBracket = true;
            }
            if (inBracket)
            {
                if (readStr[index] != '[' && readStr[index] != ',' && readStr[index] != ']')
                {
                    temp += readStr[index];

                }
                else
                {

                    if (readStr[index] == ',')
                    {

                        key = temp;
                        Keys.Add(key);
                        temp = "";
                        Debug.Log(key);
                    }



                    if (readStr[index] == ']')
                    {


                        value = temp;
                        temp = "";
                        Debug.Log(value);
                        if (!Dic.ContainsKey(key))
                        {

                            Dic.Add(key, value);
                        }
                        else
                        {
                            Dic[key] = value;
                        }
                        inBracket = false;
                    }
                }
            }
            index++;

        }

    }
}
