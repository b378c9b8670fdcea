using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


/// <summary>
/// Logging class to dump lines into a file
/// </summary>
public class LogWriter
{
    private string fileName;
    private List<string> lines;

    public LogWriter(string fileName)
    {
        this.fileName = fileName;
        lines = new List<string>();
    }

    /// <param name="includeTimeStamp">true to append the date and time to the file name</param>
    public LogWriter(string fileName, bool includeTimeStamp)
    {
        // Names are relative; PushLog places them under the Logs folder of the working directory.
        this.fileName = fileName;
        lines = new List<string>();
        if (includeTimeStamp)
        {
            string date = DateTime.Now.ToString("yyyy-MM-dd");
            string time = DateTime.Now.ToString("HH-mm-ss");
            // Example: "Farm" becomes "Farm_Log_2024-01-31_13-05-09"; dashes keep the name free of
            // characters that paths reject.
            this.fileName += "_Log_" + date + "_" + time;
        }
    }

    /// <summary>
    /// Begins/Erases the list of lines to write
    /// </summary>
    public void StartLog()
    {
        lines.Clear();
    }

    /// <summary>
    /// Adds a preformated line to write the log 
    /// </summary>
    public void AddLine(string line)
    {
        lines.Add(line);
    }

    /// <summary>
    /// Writes added lines to the log, appending them. Clears the list of lines to log
    /// </summary>
    public void PushLog()
    {
        // Relative path, so the folder sits under the process working directory.
        string folderPath = "Logs";

        // Ensure that "Logs" directory exists
        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }

        // Append the ".txt" extension to the file name
        string filePath = GetLogFileName();

        // Combine folder path and file name to get the final file path
        string combinedPath = Path.Combine(folderPath, filePath);

        // On failure the lines are kept, so the next push retries them along with any added since.
        if (WriteToLog(combinedPath))
        {
            lines.Clear();
        }
    }

    /// <summary>
    /// Appends the desired filetype extention
    /// </summary>
    private string GetLogFileName()
    {
        return fileName + ".txt";
    }

    /// <summary>
    /// Writes the lines to the chosen log file
    /// </summary>
    /// <param name="filePath">the file path of the target file</param>
    /// <returns> true if file was successfully written</returns>
    private bool WriteToLog(string filePath)
    {      
        try
        {
            // Open file for writing in append mode
            using (StreamWriter writer = new StreamWriter(filePath, true))
            {
                foreach (string line in lines)
                {
                    writer.WriteLine(line);
                }
            }
            Debug.Log("Log file updated: " + filePath);

        }
        catch (Exception e)
        {
            // Any I/O failure is logged rather than thrown, so callers never see an exception.
            Debug.LogError("Error writing log file: " + e.Message);
            return false;
        }
        return true;
    }
}
