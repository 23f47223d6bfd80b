/*
 * Each of the three accessors indexes the same static table by a 1-based bill number, so one
 * number always gives the text, the rating change and the population fraction of the same row. The
 * table is shared by every instance and is never written after it is built, so the accessors can
 * be called in any order and as often as needed. A number outside 1 to 64 throws
 * IndexOutOfRangeException instead of returning a default.
 */
using UnityEngine;

/// <summary>
/// The bills, numbered 1 to 64 as constantPing picks them. Each has its text, what approving it
/// adds to the rating, and the fraction by which it changes the population (0.1 is +10%).
/// Some bills hurt the population, the rating or both, so the player must read them.
/// </summary>
public class MasterDialog : MonoBehaviour 
{
	/// <summary>
	/// A row's position fixes its number, so inserting or reordering rows renumbers every later
	/// bill. The tests rely on row 3 (+20, +0.50) and row 26 (0, -0.50). A pop of 0 leaves the
	/// population unchanged and a rate of 0 leaves the rating unchanged. Every pop value here lies
	/// between -0.50 and 0.50.
	/// </summary>
	private static readonly (string text, int rate, double pop)[] bills =
	{
		("Build clean water wells in every village.", 5, 0.10),
		("Raise the tax on bread to pay for a new palace.", -15, -0.05),
		("Fund a worldwide program to cure every known disease.", 20, 0.50),
		("Declare war on the moon. Nobody knows why.", -10, -0.20),
		("Give every farmer free seeds and tools.", 5, 0.15),
		("Ban all vegetables. Children everywhere cheer.", 10, -0.15),
		("Open free hospitals in every city.", 10, 0.20),
		("Dump factory waste into the rivers to save money.", 0, -0.25),
		("Plant a billion trees along the deserts.", 5, 0.05),
		("Make the leader's birthday a holiday every week.", -5, -0.05),
		("Hire more teachers and build new schools.", 5, 0.10),
		("Sell the world's grain stores to the highest bidder.", 5, -0.30),
		("Vaccinate every child for free.", 5, 0.25),
		("Close every fire station to cut costs.", -5, -0.10),
		("Tax the rich to feed the hungry. The rich complain loudly.", -10, 0.20),
		("Build a giant statue of the leader in every town square.", -10, 0),
		("Fund research into crops that survive droughts.", 0, 0.15),
		("Let companies skip the safety checks at nuclear plants.", 5, -0.40),
		("Give everyone a paid day off each month.", 15, 0),
		("Stop cleaning the streets. Rats move in.", -5, -0.15),
		("Build sea walls to protect coastal cities from floods.", 5, 0.10),
		("Outlaw washing hands to save water.", -5, -0.30),
		("Pay doctors to work in the poorest regions.", 5, 0.15),
		("Cut the world's food aid in half.", -15, -0.20),
		("Hold a free concert in every capital.", 15, 0),
		("Test an untried plague vaccine on the whole world at once.", 0, -0.50),
		("Build solar farms to replace the coal plants.", 5, 0.10),
		("Raise the price of medicine tenfold.", -20, -0.20),
		("Give every family a free vegetable garden.", 10, 0.05),
		("Double the working week with no extra pay.", -20, 0),
		("Hand out free bicycles and close the motorways.", 0, 0.05),
		("Release the zoo animals into the cities.", -10, -0.10),
		("Train every citizen in first aid.", 5, 0.10),
		("Burn the rainforests to make room for golf courses.", 5, -0.30),
		("Build shelters for every homeless person.", 10, 0.10),
		("Make the leader's portrait compulsory in every home.", -15, 0),
		("Fund an early warning system for earthquakes.", 0, 0.10),
		("Allow street racing in school zones.", 5, -0.15),
		("Lower the price of bread by half.", 15, 0.05),
		("Stop testing drinking water for poison.", 0, -0.35),
		("Send free food to the regions struck by famine.", 10, 0.20),
		("Ban doctors from working at night.", -10, -0.15),
		("Give every student a free lunch.", 10, 0.05),
		("Build a wall around the palace with the hospital budget.", -10, -0.20),
		("Halve the pollution limits. Factories promise more jobs.", 10, -0.10),
		("Hire more firefighters and buy new trucks.", 5, 0.05),
		("Cancel all elections forever.", -25, 0),
		("Fund safer roads and bridges.", 5, 0.10),
		("Sell the oceans to a single fishing company.", -5, -0.25),
		("Give out free tickets to the football final.", 20, 0),
		("Build factories inside the national parks.", -5, -0.05),
		("Reward scientists who find new sources of food.", 5, 0.15),
		("Turn off the power grid at night to save money.", -15, -0.10),
		("Give new parents a year of paid leave.", 10, 0.15),
		("Replace all the doctors with fortune tellers.", -10, -0.40),
		("Clean up the old mines that poison the ground.", 0, 0.10),
		("Put a tax on smiling.", -20, 0),
		("Open free gyms in every neighbourhood.", 10, 0.05),
		("Let the army keep the whole harvest for itself.", -10, -0.25),
		("Build plants that turn sea water into drinking water.", 5, 0.20),
		("Abolish all speed limits.", 10, -0.20),
		("Send rescue teams to every flood zone.", 10, 0.10),
		("Stop paying the nurses.", -15, -0.20),
		("Hold a world festival of peace.", 20, 0.05),
	};
	
	// The bill's text, shown on the paper box.
	public string dialogSelector (int choice)
	{
		// The number is shifted down by one: choice 1 reads index 0 and choice 64 reads index 63,
		// the last row.
		return bills [choice - 1].text;
	}
	
	// What approving the bill adds to the rating.
	public int dialogRateChange (int choice)
	{
		// For example, choice 28 reads index 27, the medicine bill, and returns -20.
		return bills [choice - 1].rate;
	}
	
	// The fraction by which approving the bill changes the population.
	public double dialogPopChange (int choice)
	{
		// The value is a fraction, not a headcount. Bill 3 returns 0.50, which the tests show
		// taking a population of 100 to 150. Bill 26 returns -0.50.
		return bills [choice - 1].pop;
	}
}
