/*
 * Checks the plist reader and sprite-frame parsing against the shipped sheet and an inline
 * document, and the database's keep-best and replace rules. The fixture is taken but not kept;
 * membership in the "game" collection keeps these tests from running alongside the other game
 * tests and lets them run only once the shared game has started.
 */
using System.IO;
using System.Text;
using DBHelper;
using Microsoft.Xna.Framework;
using SpriteReader;
using Xunit;

namespace Toy_Blast.Tests
{
    [Collection("game")]
    public class DataTests
    {
        public DataTests(GameFixture game)
        {
        }

        [Fact]
        public void PlistReaderReadsTheShippedSpriteSheet()
        {
            PList file = new PList();
            file.Load("_images.xml");
            // Frames are keyed by image name inside the top-level frames dictionary.
            PList frame = (PList)((PList)file["frames"])["Move_Block2.png"];
            Assert.Equal("{{104,4},{92,92}}", frame["frame"]);
            Assert.Equal(false, frame["rotated"]);
            // The string {{x,y},{w,h}} becomes the source rectangle, and the centre is half its
            // size: 92 / 2 = 46.
            SpriteFrame sprite = new SpriteFrame((string)frame["frame"], false, false, false);
            Assert.Equal(new Rectangle(104, 4, 92, 92), sprite._source);
            Assert.Equal(new Vector2(46, 46), sprite.center);
        }

        [Fact]
        public void PlistReaderReadsNestedValuesAndRotatedFrames()
        {
            string xml = "<plist><dict><key>a</key><dict><key>n</key><integer>7</integer><key>r</key><real>1.5</real>" +
                "<key>t</key><true/><key>l</key><array><string>x</string></array></dict></dict></plist>";
            PList file = new PList();
            file.Load(new MemoryStream(Encoding.UTF8.GetBytes(xml)));
            PList inner = (PList)file["a"];
            // integer, real and true come back as int, float and bool, and an array as a
            // List<object>.
            Assert.Equal(7, inner["n"]);
            Assert.Equal(1.5f, inner["r"]);
            Assert.Equal(true, inner["t"]);
            Assert.Single((System.Collections.Generic.List<object>)inner["l"]);
            // A rotated frame swaps width and height: {{10,20},{30,50}} gives a 50 by 30 rectangle
            // at (10, 20) and an angle of −90 degrees, compared to four decimals.
            SpriteFrame rotated = new SpriteFrame("{{10,20},{30,50}}", true, false, false);
            Assert.Equal(new Rectangle(10, 20, 50, 30), rotated._source);
            Assert.Equal(MathHelper.ToRadians(-90), rotated.angle, 4);
        }

        [Fact]
        public void DatabaseKeepsTheBestScoreAndStarsAndReplacesRecords()
        {
            DatabaseHelperClass db = new DatabaseHelperClass();
            // A level with no record reads as null.
            Assert.Null(db.ReadLevelInfo(999));
            // Scores of 800 then 500 keep 800, while stars go from 1 to 3.
            db.UpdateLevelInfo(999, 800, 1);
            db.UpdateLevelInfo(999, 500, 3);
            tblStar level = db.ReadLevelInfo(999);
            Assert.Equal(800, level.Score);
            Assert.Equal(3, level.Stars);
            // Writing the same power record twice replaces it, so a fresh helper reads "3"; index
            // 7 of that record gives null.
            db.UpdatePowerInfo(4, 2, "2", "10");
            db.UpdatePowerInfo(4, 2, "3", "10");
            Assert.Equal("3", new DatabaseHelperClass().ReadPowerInfo(4, 2));
            Assert.Null(db.ReadPowerInfo(4, 7));
        }
    }
}
