/*
 * A profile id with its Stats list; AddStats appends a fresh entry and returns it to be filled.
 */
using System.Collections.Generic;

public class PlayerProfile
{
	public int ID;
	public List<Stats> Stats = new List<Stats>();

	public Stats AddStats()
	{
		Stats s = new Stats();
		Stats.Add(s);
		return s;
	}
}
