/*
 * Editor helper that copies card images between folders. Choosing Go from the component's context
 * menu fills _fileList with fixed card numbers. SetFiles then pairs every file in a fixed source
 * folder with every number and hands each pair to CopyJpg, which copies a file only when its name
 * is one of that number's five variant names. CopyFiles copies a whole folder tree recursively and
 * overwrites existing files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 游戏测试
/// </summary>
public class Test : MonoBehaviour
{

    //需要的卡牌图片编号
    private List<int> _fileList;

    void GetFiles()
    {
        // A new list on every call, so running Go again does not duplicate the numbers.
        _fileList = new List<int>();
        _fileList.Add(10508);
        _fileList.Add(10517);
        _fileList.Add(10518);
        _fileList.Add(10503);
        _fileList.Add(10511);
        _fileList.Add(10504);
        _fileList.Add(10507);
        _fileList.Add(10324);
        _fileList.Add(10515);
        _fileList.Add(10505);
        _fileList.Add(10501);
        _fileList.Add(10321);
        _fileList.Add(10512);
        _fileList.Add(10502);
        _fileList.Add(10320);
        _fileList.Add(10319);
        _fileList.Add(10510);
        _fileList.Add(10322);
        _fileList.Add(20503);
        _fileList.Add(20505);
        _fileList.Add(20506);
        _fileList.Add(20507);
        _fileList.Add(20508);
        _fileList.Add(20509);
        _fileList.Add(20512);
        _fileList.Add(20514);
        _fileList.Add(20515);
        _fileList.Add(20516);
        _fileList.Add(20517);
        _fileList.Add(20518);
        _fileList.Add(20319);
        _fileList.Add(20320);
        _fileList.Add(20321);
        _fileList.Add(20322);
        _fileList.Add(20323);
        _fileList.Add(20324);
        _fileList.Add(30501);
        _fileList.Add(30502);
        _fileList.Add(30503);
        _fileList.Add(30504);
        _fileList.Add(30505);
        _fileList.Add(30506);
        _fileList.Add(30507);
        _fileList.Add(30508);
        _fileList.Add(30509);
        _fileList.Add(30510);
        _fileList.Add(30513);
        _fileList.Add(30514);
        _fileList.Add(30515);
        _fileList.Add(30517);
        _fileList.Add(30518);
        _fileList.Add(30319);
        _fileList.Add(30321);
        _fileList.Add(30322);
        _fileList.Add(30324);
        _fileList.Add(40511);
        _fileList.Add(40323);
        _fileList.Add(40324);
        _fileList.Add(40125);
        _fileList.Add(40126);
        _fileList.Add(40127);
        _fileList.Add(40128);
        _fileList.Add(40129);
        _fileList.Add(40130);
        _fileList.Add(40131);
        _fileList.Add(40132);
        _fileList.Add(40133);


        // Logs the list size, 67 for the numbers added above.
        Debug.Log(_fileList.Count);
    }

    void SetFiles()
    {
        // Lists the files of this desktop folder.
        string[] fileArray = Directory.GetFiles(@"C:\Users\TelriRex\Desktop\Heros\");
        // The work grows as files times numbers: 100 files and 67 numbers give 6700 CopyJpg calls,
        // most of which match nothing.
        for (var v = 0; v < fileArray.Length; v++)
        {
            // Each pair of file and card number is passed to CopyJpg.
            foreach (var p in _fileList)
            {
                CopyJpg(fileArray[v], @"C:\Users\TelriRex\Desktop\Cards\", p);

            }
        }
    }

    /// <summary>
    /// Does nothing when the source folder is missing, creates the target when needed, recurses
    /// into each subfolder first and then copies that folder's files.
    /// </summary>
    private void CopyFiles(string from, string to)
    {
        if (Directory.Exists(from))
        {
            if (!Directory.Exists(to))
            {
                Directory.CreateDirectory(to);
            }
            foreach (string path in Directory.GetDirectories(from))
            {
                CopyFiles(path + "\\", to + "\\" + Path.GetFileName(path) + "\\");
            }
            foreach (string path in Directory.GetFiles(from))
            {
                // The true argument makes File.Copy replace a file that already exists at the
                // target.
                File.Copy(path, to + "\\" + Path.GetFileName(path), true);
                Debug.Log(to + path); 
            }
        }
    }


    /// <summary>
    /// Copies the image only when the name of srcfile is one of the five variant names
    /// C&lt;number&gt;1 to C&lt;number&gt;5.jpg; any other file is ignored.
    /// </summary>
    void CopyJpg(string srcfile, string outputPath, int s)
    {
        // Only the file name of these paths is used: Path.GetFileName strips the folder part
        // before the comparison below, so the folder never affects a match.
        var hero1 = "G:\\Baobao\\Assets\\_Resource\\OtherResource\\Card\\C" + s + "1.jpg";
        var hero2 = "G:\\Baobao\\Assets\\_Resource\\OtherResource\\Card\\C" + s + "2.jpg";
        var hero3 = "G:\\Baobao\\Assets\\_Resource\\OtherResource\\Card\\C" + s + "3.jpg";
        var hero4 = "G:\\Baobao\\Assets\\_Resource\\OtherResource\\Card\\C" + s + "4.jpg";
        var hero5 = "G:\\Baobao\\Assets\\_Resource\\OtherResource\\Card\\C" + s + "5.jpg";

        // Exact, case-sensitive comparison of file names.
        if (Path.GetFileName(srcfile) == Path.GetFileName(hero1))
        {
            // If the output folder is missing nothing is copied and no error is raised. File.Copy
            // without an overwrite argument throws IOException if the target file already exists,
            // so running Go again into the same folder fails on the first file it copies.
            if (Directory.Exists(outputPath))
            {
                File.Copy(srcfile, outputPath + "C" + s + "1.jpg");
                MonoBehaviour.print(outputPath + "C" + s + "1.jpg");
            }
        }
        else if (Path.GetFileName(srcfile) == Path.GetFileName(hero2))
        {
            if (Directory.Exists(outputPath))
            {
                File.Copy(srcfile, outputPath + "C" + s + "2.jpg");
                MonoBehaviour.print(outputPath + "C" + s + "2.jpg");
            }
        }
        else if (Path.GetFileName(srcfile) == Path.GetFileName(hero3))
        {
            if (Directory.Exists(outputPath))
            {
                File.Copy(srcfile, outputPath + "C" + s + "3.jpg");
                MonoBehaviour.print(outputPath + "C" + s + "3.jpg");
            }
        }
        else if (Path.GetFileName(srcfile) == Path.GetFileName(hero4))
        {
            if (Directory.Exists(outputPath))
            {
                File.Copy(srcfile, outputPath + "C" + s + "4.jpg");
                MonoBehaviour.print(outputPath + "C" + s + "4.jpg");
            }
        }
        else if (Path.GetFileName(srcfile) == Path.GetFileName(hero5))
        {
            if (Directory.Exists(outputPath))
            {
                File.Copy(srcfile, outputPath + "C" + s + "5.jpg");
                MonoBehaviour.print(outputPath + "C" + s + "5.jpg");
            }
        }
    }

    
    
    /// <summary>
    /// ContextMenu adds Go to the component's menu in the inspector. GetFiles must run first
    /// because SetFiles iterates _fileList, which is null before that.
    /// </summary>
    [ContextMenu("Go")]
    void Go()
    {
        GetFiles();
        SetFiles();
    }
}
