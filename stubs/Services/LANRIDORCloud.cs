// Stand-in for the outside cloud sheets service: a book is a local CSV file named after its id in
// the folder this setting points at.
using System;
using System.Collections.Generic;
using System.IO;

public static class LANRIDORCloud
{
    public static string currentBookId;
    public static string folder = "cloud";

    /// <summary>
    /// The rows of folder/id.csv, each split at commas and trimmed; none when the file is missing.
    /// </summary>
    public static List<string[]> ReadBook(string id)
    {
        List<string[]> rows = new List<string[]>();
        string path = Path.Combine(folder, id + ".csv");
        if (!File.Exists(path))
        {
            return rows;
        }
        foreach (string line in File.ReadAllLines(path))
        {
            if (line.Trim().Length > 0)
            {
                rows.Add(Array.ConvertAll(line.Split(','), cell => cell.Trim()));
            }
        }
        return rows;
    }
}
