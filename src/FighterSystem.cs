/// <summary>
/// Launches fighter waves from its modules in turn.
/// </summary>
public class FighterSystem : ShipSystem<FighterModule>
{
    private int _wavesReady = 0;
    public int WavesReady
    {
        get { return _wavesReady; }
    }

    private int moduleIndex = 0;

    private void Update()
    {
        // Ready waves are recounted every frame from the modules.
        _wavesReady = 0;
        foreach (FighterModule fighter in modules)
        {
            if (fighter.WaveReady)
            {
                _wavesReady++;
            }
        }
    }

    public bool LaunchWave(Ship target)
    {
        if (WavesReady > 0)
        {
            // Cycles through modules in order to the next one with a wave ready; the index wraps
            // when it passes the end, also after modules are removed.
            for (int i = 0; i < modules.Count; i++)
            {
                if (moduleIndex >= modules.Count)
                {
                    moduleIndex = 0;
                }

                FighterModule module = modules[moduleIndex];
                moduleIndex++;
                if (module.WaveReady)
                {
                    module.LaunchWave(target);
                    return true;
                }
            }
        }

        return false;
    }
}
