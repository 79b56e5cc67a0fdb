/// <summary>
/// Public integer counters for game statistics, all starting at zero.
/// </summary>
public class Statistics
{
    public int pedestrianKills;
    public int carCrashes;
    public int pedestriansAlive;
    public int carTransfered;
    public int trafficSwitches;
    public int combos;
}
