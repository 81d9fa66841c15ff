/*
 * Keeps a text log named Date.txt in Application.persistentDataPath. Start reads the whole file
 * into a UI Text once, and each left mouse click appends one fixed line, creating the file on
 * first write. New lines show only after the next Start, because reading happens only there.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class TestData : MonoBehaviour
{
    public Text text;
    private string allData;
    private void Start()
    {
        TakeData();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Each click adds another copy of the same line.
            SaveData("[happy,yes][level1,1]");
        }
    }

    private void SaveData(string data)
    {
        // 创建文件信息
        FileInfo fileInfo = new FileInfo(Application.persistentDataPath + @"\Date.txt");
        StreamWriter sw;
        // 判断文件是否存在
        if (!fileInfo.Exists)
        {
            // 创建文件
            sw = fileInfo.CreateText();
        }
        else
        {
            // 添加文件
            sw = fileInfo.AppendText();
        }
        // 写入数据并关闭
        sw.WriteLine(data);
        sw.Flush();
        sw.Close();
        sw.Dispose();
    }
    /// <summary>
    /// 读取Date文件
    /// </summary>
    private void TakeData()
    {
        string path = Application.persistentDataPath + @"\Date.txt";
        if (!File.Exists(path))
        {
            return;
        }
        StreamReader sr = File.OpenText(path);
        string data = null;
        // Lines are joined with no separator, so two saved lines display as
        // "[happy,yes][level1,1][happy,yes][level1,1]".
        while ((data = sr.ReadLine()) != null)
        {
            allData += data;
        }
        text.text = allData;
        sr.Close();
        sr.Dispose();
    }
}
