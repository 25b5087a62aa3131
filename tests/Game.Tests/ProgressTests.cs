/*
 * Checks that the office loads saved progress from pg.dat in dataPath and writes changes back.
 * OfficeWithSave writes the save text before the player, phone and office exist and then runs one
 * frame, so the load happens during that frame.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ProgressTests : World
{
    SmartPhone phone;

    OfficeManager OfficeWithSave(string save)
    {
        Directory.CreateDirectory(dataPath);
        File.WriteAllText(Path.Combine(dataPath, "pg.dat"), save);
        Player();
        phone = Make("Smartphone", "smartphone", null, typeof(Canvas), typeof(SmartPhone)).GetComponent<SmartPhone>();
        OfficeManager office = Office();
        StandIn.Frame();
        return office;
    }

    [Fact]
    public void TheSavedProgressLoadsAndChangesAreSaved()
    {
        OfficeManager office = OfficeWithSave("{\"latestEmail\":3,\"highestLevelNM\":17,\"highestLevelS\":4,\"highestLevelCK\":2,\"roofAccess\":true}");

        Assert.Equal((3, 17, 4, 2, true), (office.latestEmail, office.highestLevelNM, office.highestLevelS, office.highestLevelCK, office.roofAccess));
        // The phone opens the email just before the latest one: 3 gives 2.
        Assert.Equal(2, phone.activeEmail);

        office.highestLevelS = 9;
        office.SaveGame(true);
        Assert.Contains("\"highestLevelS\":9", File.ReadAllText(Path.Combine(dataPath, "pg.dat")));
        Assert.True(office.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void ASaveThatDoesNotParseChangesNothing()
    {
        OfficeManager office = OfficeWithSave("not json {");

        // A save that fails to parse leaves every field at its default.
        Assert.Equal((0, 0, false), (office.latestEmail, office.highestLevelNM, office.roofAccess));
        Assert.Equal(0, phone.activeEmail);
    }
}
