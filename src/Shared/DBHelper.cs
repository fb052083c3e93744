using System;
using System.Collections.Generic;
using System.IO;
using SQLite;

namespace DBHelper
{
    /// <summary>
    /// Best result of one level.
    /// </summary>
    public class tblStar
    {
        [PrimaryKey]
        public int Level { get; set; }
        public int Score { get; set; }
        public int Stars { get; set; }
    }

    /// <summary>
    /// One saved value. Type 3 = level map boosters (0-2 counts, 3-5 unlocked), type 2 = in-play
    /// boosters 0-4 and the coin total at 5, type 1 = progress (0 = newest unlocked level, 10 + i =
    /// settingArray[i]). Id is type * 100 + power.
    /// </summary>
    public class tblPower
    {
        [PrimaryKey]
        public int Id { get; set; }
        public int Power { get; set; }
        public int Type { get; set; }
        public string Value { get; set; }
        public string Coins { get; set; }
    }

    public class DatabaseHelperClass
    {
        // Here Personal is $HOME/Documents and is "" until the folder exists, so it is created.
        private static string DbPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create), "gamedata.db3"); }
        }

        private SQLiteConnection Open()
        {
            var db = new SQLiteConnection(DbPath);
            db.CreateTable<tblStar>();
            db.CreateTable<tblPower>();
            return db;
        }

        public tblStar ReadLevelInfo(int level)
        {
            using (var db = Open())
                return db.Find<tblStar>(level);
        }

        public List<tblStar> ReadAllLevels()
        {
            using (var db = Open())
                return new List<tblStar>(db.Table<tblStar>().OrderBy(star => star.Level));
        }

        /// <summary>
        /// Keeps the best score and the most stars ever reached on the level.
        /// </summary>
        public void UpdateLevelInfo(int level, int score, int stars)
        {
            using (var db = Open())
            {
                tblStar old = db.Find<tblStar>(level);
                if (old != null)
                {
                    score = Math.Max(score, old.Score);
                    stars = Math.Max(stars, old.Stars);
                }
                db.InsertOrReplace(new tblStar { Level = level, Score = score, Stars = stars });
            }
        }

        public void UpdatePowerInfo(int power, int type, string value, string coins)
        {
            using (var db = Open())
                db.InsertOrReplace(new tblPower { Id = type * 100 + power, Power = power, Type = type, Value = value, Coins = coins });
        }

        public string ReadPowerInfo(int power, int type)
        {
            using (var db = Open())
                return db.Find<tblPower>(type * 100 + power)?.Value;
        }
    }
}
