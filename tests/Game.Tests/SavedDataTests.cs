/*
 * Tests DatabaseManager's save in PlayerPrefs and the CSV helper. Player data is stored under
 * PlayerDataList as JSON, UTF-8 encoded and then Base64. Creating the component is enough to load
 * the saved data, or to write the defaults when none exist. The CSV grid is indexed by column
 * first, then row.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SavedDataTests : GameTest
    {
        static DatabaseManager NewDatabase()
        {
            return new GameObject("DatabaseManager").AddComponent<DatabaseManager>();
        }

        [Fact]
        public void FirstStartSavesTheDefaultsAsBase64AndANewStartReadsThemBack()
        {
            DatabaseManager first = NewDatabase();
            string saved = PlayerPrefs.GetString("PlayerDataList");
            // Undoes the storage steps in reverse: Base64, then UTF-8, then MiniJSON.
            IDictionary defaults = (IDictionary)MiniJSON.Json.Deserialize(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(saved)));
            Assert.Equal(first.GetValue("SelectedLevel"), (string)defaults["SelectedLevel"]);

            first.SaveValue("SelectedLevel", "7");
            // The restart keeps PlayerPrefs, so a new component reads the "7" saved before it.
            Restart();
            Assert.Equal("7", NewDatabase().GetValue("SelectedLevel"));
        }

        [Fact]
        public void SavedDataThatIsNotBase64FailsWithFormatException()
        {
            PlayerPrefs.SetString("PlayerDataList", "not base64!");
            // Created outside Assert.Throws, so creation itself must not throw; only the explicit
            // reload must.
            DatabaseManager database = NewDatabase();
            Assert.Throws<FormatException>(() => database.LoadPlayerDetails());
        }

        [Fact]
        public void CsvReaderFindsACellByColumnAndRowName()
        {
            string[,] grid = CSVReader.SplitCsvGrid("Level,Health,Reward\n1,100,50\n2,150,75\n");
            int column = CSVReader.GetIndexOfColumnByName(grid, "Reward");
            int row = CSVReader.GetIndexOfRowByName(grid, "2");
            // The row is found by its first cell "2", and the value is read as [column, row]; a
            // missing column name gives -1.
            Assert.Equal("75", grid[column, row]);
            Assert.Equal(-1, CSVReader.GetIndexOfColumnByName(grid, "Missing"));
        }
    }
}
