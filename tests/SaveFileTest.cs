using System.IO;
using Xunit;

public class SaveFileTest : GameTest
{
    [Fact]
    public void DirtCollectionReadsBackWhatItSaved()
    {
        Directory.CreateDirectory(data);
        string path = Path.Combine(data, "DirtGen-1.xml");
        var saved = new DirtXmlCollection { ID = 1, row = 2, column = 3 };
        saved.Dirts.Add(new DirtXmlObject { IndexX = 1, IndexY = 2, DirtMode = GameLibery.DirtMode.Farm, ObjectType = GameLibery.ObjectType.Seed });
        saved.SaveDirtsData(path);

        DirtXmlCollection read = DirtXmlCollection.ReadDirtsData(path);
        Assert.Equal(3, read.column);
        Assert.Equal(GameLibery.DirtMode.Farm, read.GetDirtAt(1, 2).DirtMode);
        Assert.Null(read.GetDirtAt(0, 0));
        Assert.Null(DirtXmlCollection.ReadDirtsData(Path.Combine(data, "missing.xml")));
    }
}
