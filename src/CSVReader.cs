using UnityEngine;

/// <summary>
/// Splits comma separated text into a grid indexed [column, row]: row 0 holds the header names and
/// column 0 the row names. Cells hold no commas; blank lines are skipped.
/// </summary>
public class CSVReader
{
    public static string[,] SplitCsvGrid(string csvText)
    {
        string[] lines = csvText.Split(new[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
        string[][] cells = new string[lines.Length][];
        int width = 0;
        for (int i = 0; i < lines.Length; i++)
        {
            cells[i] = lines[i].Split(',');
            width = Mathf.Max(width, cells[i].Length);
        }

        // Short rows leave their missing cells empty.
        string[,] grid = new string[width, lines.Length];
        for (int y = 0; y < lines.Length; y++)
        {
            for (int x = 0; x < width; x++)
            {
                grid[x, y] = x < cells[y].Length ? cells[y][x].Trim() : string.Empty;
            }
        }
        return grid;
    }

    /// <summary>
    /// Searches the header row; -1 when no column has that name.
    /// </summary>
    public static int GetIndexOfColumnByName(string[,] grid, string name)
    {
        for (int x = 0; x < grid.GetLength(0); x++)
        {
            if (grid[x, 0] == name)
                return x;
        }
        return -1;
    }

    /// <summary>
    /// Searches the first column; -1 when no row has that name.
    /// </summary>
    public static int GetIndexOfRowByName(string[,] grid, string name)
    {
        for (int y = 0; y < grid.GetLength(1); y++)
        {
            if (grid[0, y] == name)
                return y;
        }
        return -1;
    }
}
