/*
 * Checks that farm save files survive bad input. One test writes a dirt collection and reads it
 * back. The other starts GamePlay once so that the game writes its save files, then cuts the farm
 * file short and leaves the forest file unclosed. It expects the next start to raise no
 * exceptions, fall back to defaults, keep the money and leave neither file open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveFileTest : GameTest
{
    [Fact]
    public void DirtCollectionReadsBackWhatItSaved()
    {
        // Creates the data folder first so the save path below has a parent folder to write into.
        Directory.CreateDirectory(data);
        string path = Path.Combine(data, "DirtGen-1.xml");
        var saved = new DirtXmlCollection { ID = 1, row = 2, column = 3 };
        // A single dirt at cell (1, 2), so every other cell of the 2 by 3 grid stays unsaved.
        saved.Dirts.Add(new DirtXmlObject { IndexX = 1, IndexY = 2, DirtMode = GameLibery.DirtMode.Farm, ObjectType = GameLibery.ObjectType.Seed });
        saved.SaveDirtsData(path);

        DirtXmlCollection read = DirtXmlCollection.ReadDirtsData(path);
        Assert.Equal(3, read.column);
        Assert.Equal(GameLibery.DirtMode.Farm, read.GetDirtAt(1, 2).DirtMode);
        // Cell (0, 0) was never saved, so the lookup gives null rather than a default dirt. A
        // missing file likewise reads as null instead of throwing.
        Assert.Null(read.GetDirtAt(0, 0));
        Assert.Null(DirtXmlCollection.ReadDirtsData(Path.Combine(data, "missing.xml")));
    }

    // Whether the game holds the file open.
    static bool Held(string file) { return Directory.GetFiles("/proc/self/fd").Any(fd => new FileInfo(fd).LinkTarget == file); }

    [Fact]
    public void TruncatedFarmAndForestFilesLoadAsEmptyAndAreClosed()
    {
        string xml = Path.Combine(data, "Resources/XML/");
        Start("GamePlay");
        Frames(1);
        // Adds 250 to the money so that the 750 checked later shows money still loads from its own
        // save when the farm file is broken.
        GameObject.Find("PlayerTools").GetComponent<PlayerTools>().AdjustMoney(250);
        Engine.Quit();
        Engine.Clear();
        // Keeps only the first 200 characters, which leaves the farm XML unterminated.
        File.WriteAllText(xml + "DirtGen-44.xml", File.ReadAllText(xml + "DirtGen-44.xml").Substring(0, 200));
        File.WriteAllText(xml + "Randomizer-0.xml", "<ForestMapXml RandomizerID=\"0\"><RandomLands><RandomLand>");
        var thrown = new List<Exception>();
        Action<Exception> log = Engine.onException;
        // Swaps in a handler that collects exceptions. The finally block puts the usual handler
        // back even if a start throws.
        Engine.onException = thrown.Add;
        try { Start("GamePlay"); Frames(1); }
        finally { Engine.onException = log; }
        Assert.Empty(thrown);
        Assert.Equal(GameLibery.DirtMode.Grass, GameObject.Find("Land-0-0").GetComponent<DirtMap>().mode);
        Assert.Equal(750, GameObject.Find("PlayerTools").GetComponent<PlayerTools>().money);
        // The path is built exactly as it was written, because Held compares link targets as plain
        // strings.
        Assert.False(Held(xml + "DirtGen-44.xml"));
        Engine.Clear();
        // Only the Forest scene reads the randomizer file, so its handle is checked after that
        // scene starts.
        Start("Forest");
        Frames(1);
        Assert.False(Held(xml + "Randomizer-0.xml"));
    }
}
