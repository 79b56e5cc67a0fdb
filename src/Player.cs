/*
 * Holds a player's statistics and a fixed array of three missions.
 */
using UnityEngine;

public class Player  {
	
	public Statistics statistic = new Statistics();
	public Mission[] missions = new Mission[3];

	public Player() {

	}
}
