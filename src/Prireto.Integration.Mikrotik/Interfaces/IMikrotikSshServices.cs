/*
 * File and directory operations over SSH, each addressed by path strings. Only GetFiles and
 * FindFile return a value; every other method returns nothing.
 */
using System.Collections.Generic;

namespace Prireto.Integration.Mikrotik.Interfaces;

// ReSharper disable once InconsistentNaming
public interface IMikrotikSshServices
{
    IList<string> GetFiles(string dirPath);
    bool FindFile(string filePath);
    void DownloadFile(string srcPath, string destPath);
    void UploadFile(string srcPath, string destPath);
    void CreateFile(string filePath);
    void DeleteFile(string filePath);
    void CreateDirectory(string dirPath);
    void DeleteDirectory(string dirPath);
}
