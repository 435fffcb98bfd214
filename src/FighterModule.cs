/*
 * The timer counts up by Time.deltaTime from 0 until it reaches cooldown. WaveReady then holds
 * until LaunchWave resets it. LaunchWave spawns waveSize fighters at the module under
 * GameManager's transients, on the parent ship's team and aimed at target.
 */
using UnityEngine;

/// <summary>
/// Launches waves of waveSize fighters, one wave every cooldown seconds.
/// </summary>
public class FighterModule : ShipModule
{
    public Fighter fighterPrefab;
    public int waveSize = 3;
    public float cooldown = 20f;

    private float timer = 0f;

    public bool WaveReady
    {
        get { return timer >= cooldown; }
    }

    void Update()
    {
        // Counting stops once the wave is ready, so the timer overshoots cooldown by at most one
        // frame.
        if (!WaveReady)
        {
            timer += Time.deltaTime;
        }
    }

    public void LaunchWave(Ship target)
    {
        timer = 0f;
        Ship ship = GetComponentInParent<Ship>();
        for (int i = 0; i < waveSize; i++)
        {
            Fighter fighter = Instantiate(fighterPrefab, transform.position, ship.transform.rotation, GameManager.Instance.transients);
            fighter.GetComponent<Owner>().teamId = ship.Owner.teamId;
            fighter.target = target;
        }
    }
}
