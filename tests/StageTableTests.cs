/*
 * Loads the stage table through CSVReader and checks that it has 150 rows. Every listed column and
 * Slot1 to Slot12 must parse as int so that Manager's casts hold, and Stage must run from 1 to 150
 * in order.
 */
using System.Collections.Generic;
using Xunit;

public class StageTableTests
{
	[Fact]
	public void EveryRowGivesTheColumnsThatManagerCastsToInt()
	{
		List<Dictionary<string, object>> data = CSVReader.Read("SpaceMarble_Stage");
		Assert.Equal(150, data.Count);
		string[] columns = { "Chapter", "Stage", "Mode", "MapSize", "Tip", "Marble1", "Marble2", "Marble3", "Obstacle1", "Obstacle2", "Obstacle3" };
		for (int row = 0; row < data.Count; row++) {
			foreach (string column in columns) {
				Assert.IsType<int>(data[row][column]);
			}
			for (int i = 1; i <= 12; i++) {
				Assert.IsType<int>(data[row]["Slot" + i]);
			}
			Assert.Equal(row + 1, (int)data[row]["Stage"]);
		}
	}
}
