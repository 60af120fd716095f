/*
 * Keeps a text record in Unity's persistent data folder. CreatFile seeds it once, using a Flag
 * marker file as the guard, and on later calls appends to it. SaveHistory writes only when the
 * file is absent, GetHistory returns only the last line, and DeleteFile removes the record but
 * keeps the marker.
 */
using System.Collections;
using UnityEngine;
using System.IO;
public class ReadTxt
{
    private ArrayList infoall;

    public ReadTxt()
    {
    }
    public void CreatFile(string s)
    {
        CreateFile(Application.persistentDataPath, "Text.txt",s);
    }
    public void SaveHistory(string score)
    {
        WritetoFile(Application.persistentDataPath, "Text.txt", score);
    }
    public string GetHistory()
    {
        string s = string.Empty;
        infoall = LoadFile(Application.persistentDataPath, "Text.txt");
        if (infoall == null)
        {
            return s;
        }
        foreach (var a in infoall)
        {
            s = s + (string)a;
        }
        return s;
    }
    public void DeleteFile()
    {
        DeleteFile(Application.persistentDataPath, "Text.txt");
    }
    private void CreateFile(string path, string name, string info)
    {
        FileInfo MarkFile = new FileInfo(path + "//Flag");
        FileInfo file = new FileInfo(path + "//" + name);
        // The marker makes the seeding run only once. The seed line is always "0/0/0", so the info
        // passed on that first call is not written.
        if (!MarkFile.Exists)
        {
            MarkFile.Create().Close();
            StreamWriter writer = file.CreateText();
            writer.WriteLine("0/0/0");
            writer.Close();
            writer.Dispose();
        }
        else if (file.Exists)
        {
            // Reached only when the marker exists. If the record was deleted but the marker
            // remains, nothing is written.
            StreamWriter writer = file.AppendText();
            if (info != string.Empty)
            {
                writer.WriteLine(info);
            }
            writer.Close();
            writer.Dispose();
        }
    }

    private void WritetoFile(string path, string name, string info)
    {
        FileInfo file = new FileInfo(path + "//" + name);
        // An existing record is left unchanged; info is written only into a newly created file.
        if (!file.Exists)
        {
            StreamWriter writer = file.CreateText();
            writer.Close();
            writer = file.AppendText();
            if (info != string.Empty)
            {
                writer.WriteLine(info);
            }
            writer.Close();
            writer.Dispose();
        }
    }

    private ArrayList LoadFile(string path, string name)
    {
        StreamReader read = null;
        try
        {
            read = File.OpenText(path + "//" + name);
        }
        catch (System.Exception)
        {
            // A missing or unopenable file yields null, which GetHistory turns into an empty
            // string.
            return null;
        }
        ArrayList arr = new ArrayList();
        string Temp = string.Empty;
        string Line = string.Empty;
        do
        {
            Line = read.ReadLine();
            // Temp keeps the last non-null line, so the list holds one element. For lines "0/0/0"
            // then "5" it holds "5"; an empty file gives an empty string.
            Temp = Line ?? Temp;

        } while (Line != null);
        arr.Add(Temp);
        read.Close();
        read.Dispose();
        return arr;
    }

    private void DeleteFile(string path, string name)
    {
        // Only the record is removed, so the Flag marker stays and CreatFile will not recreate the
        // file afterwards.
        File.Delete(path + "//" + name);
    }
}
