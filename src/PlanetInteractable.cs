/*
 * Drives a planet's scan-then-survey interaction and its on-screen prompt. Interact starts a timed
 * scan, which Update advances and finishes in ScanComplete. That moves the state to UNSURVEYED
 * when the anomaly has a surface encounter, or straight to SURVEY_COMPLETE otherwise. A later
 * Interact hands the planet to AnomalyManager.LaunchSurvey, which calls SurveyReturned at the end
 * to set SURVEY_COMPLETE or SURVEY_INCOMPLETE. The state is saved and restored through Planet, and
 * UpdatePrompt rereads it after each change and every frame while the planet has focus.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class PlanetInteractable : Interactable
{
    public enum PlanetInteractionState {
        UNSCANNED = 0,
        UNSURVEYED = 10,
        SURVEY_INCOMPLETE = 20,
        SURVEY_COMPLETE = 30,
    }

    public ScanEffect scanEffectPrefab;

    public string displayName;

    public PlanetAnomaly anomaly;

    public bool surveyable = true;

    /// <summary>
    /// Starts unscanned; Planet.LoadFromData overwrites it from saved data.
    /// </summary>
    private PlanetInteractionState state = PlanetInteractionState.UNSCANNED;

    public PlanetInteractionState State {
        get { return state; }
        set { state = value; }
    }

    private Planet _planet;

    public Planet Planet {
        get {
            if (_planet == null)
            {
                _planet = GetComponent<Planet>();
            }
            return _planet;
        }
    }

    /// <summary>
    /// Falls linearly from 1 at the centre to 0 at twice the radius. For example, a radius of 10
    /// and a distance of 5 give 1 - 5/20 = 0.75, halved to 0.375 once the survey is complete.
    /// </summary>
    public override float InteractPriority
    {
        get
        {
            var distance = Vector3.Distance(transform.position, Player.PlayerPosition);

            if (distance > radius * 2f)
            {
                return 0f;
            }

            var priority = 1f - distance / (radius * 2f);

            // Less priority once the survey is complete.
            if (state == PlanetInteractionState.SURVEY_COMPLETE)
            {
                priority /= 2f;
            }

            return priority;
        }
    }

    private bool _scanning = false;
    /// <summary>
    /// Fraction of the scan done. It stays at 1 or above after a scan, and Interact only starts a
    /// scan while it is 0.
    /// </summary>
    private float _scanProgress = 0f;

    public float ScanTime => 2.4f;

    private ScanEffect _scanInstance;

    /// <summary>
    /// Set when a survey is launched and cleared only by SurveyReturned; while set, CanStartSurvey
    /// is false.
    /// </summary>
    private bool _surveying = false;

    /// <summary>
    /// Any state other than UNSCANNED counts as scanned, including a restored SURVEY_INCOMPLETE.
    /// </summary>
    public bool IsScanned => state != PlanetInteractionState.UNSCANNED;

    /// <summary>
    /// A survey needs a surveyable, scanned planet that is not complete, with a surface anomaly, no
    /// survey running, and no combat.
    /// </summary>
    public bool CanStartSurvey {
        get {
            if (_surveying) {
                return false;
            }

            if (!surveyable) {
                return false;
            }

            if (state == PlanetInteractionState.UNSCANNED) {
                return false;
            }

            if (state == PlanetInteractionState.SURVEY_COMPLETE) {
                return false;
            }

            if (anomaly == null) {
                return false;
            }

            if (!anomaly.surfaceEncounter) {
                return false;
            }

            if (Player.InCombat) {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// True if all possible for a planet has been explored.
    /// </summary>
    public bool IsExplored
    {
        get
        {
            if (!IsScanned)
            {
                return false;
            }

            // With no anomaly, or one without a surface encounter, a scan alone explores the
            // planet.
            if (anomaly == null)
            {
                return true;
            }

            if (!anomaly.surfaceEncounter)
            {
                return true;
            }

            return state == PlanetInteractionState.SURVEY_COMPLETE;
        }
    }

    protected override void Start()
    {
        base.Start();

        // The interaction radius follows the visual scale: a scale of 35 gives a radius of 20, so
        // priority reaches zero at a distance of 40.
        this.radius = this.Planet.visual.localScale.x / 1.75f;
    }

    void Update()
    {
        if (_scanning)
        {
            // Progress grows by this frame's share of ScanTime, so a scan takes about 2.4 seconds
            // at any frame rate.
            _scanProgress += Time.deltaTime / ScanTime;
            _scanInstance.Progress = _scanProgress;

            if (_scanProgress >= 1f)
            {
                // Finished scan.
                _scanning = false;

                Destroy(_scanInstance.gameObject);
                _scanInstance = null;

                ScanComplete();
            }
        }

        // While focused, the prompt is rebuilt every frame, so combat status and Surveyor
        // readiness stay current.
        if (HasFocus)
        {
            UpdatePrompt();
        }
    }

    public override void SetAsFocus()
    {
        base.SetAsFocus();

        UpdatePrompt();
    }

    string PlanetName
    {
        get
        {
            if (displayName == "")
            {
                return name;
            }
            return displayName;
        }
    }

    public override void Interact()
    {
        if (!IsScanned)
        {
            // Scanning needs the ship's Surveyor to be ready; otherwise the press does nothing.
            if (Player.PlayerShip.Surveyor.CanSurvey == false)
            {
                return;
            }

            // Start scanning.
            if (_scanProgress == 0f)
            {
                _scanning = true;
                // Cheaky to start a little higher so UI shows progress for players.
                _scanProgress = 0.01f;
                _scanInstance = Instantiate(scanEffectPrefab);

                _scanInstance.transform.position = Planet.visual.transform.position;
                _scanInstance.transform.parent = transform;
                _scanInstance.transform.rotation = Quaternion.Inverse(Planet.visual.rotation);
                // The effect is 1.01 times the planet's scale, so it sits just outside the
                // surface.
                _scanInstance.transform.localScale = Planet.visual.localScale * 1.01f;

            }
        }
        else if (CanStartSurvey) {

            // Only reached for a scanned planet that passes CanStartSurvey; LaunchSurvey itself
            // also refuses while another survey is underway.
            AnomalyManager.LaunchSurvey(this);

            _surveying = true;
            UpdatePrompt();
        }

    }

    private void ScanComplete()
    {
        if (anomaly != null)
        {
            // The scan discovery is reported whether or not the anomaly has a surface encounter.
            if (anomaly.scanDiscovery != null)
            {
                DiscoveryManager.PlayerDiscovered(anomaly.scanDiscovery);
            }

            if (anomaly.surfaceEncounter)
            {
                SoundManager.PlayUI(UISound.ANOMALY_DETECTED);
                // UNSURVEYED lets CanStartSurvey pass; every other outcome of a scan ends at
                // SURVEY_COMPLETE.
                state = PlanetInteractionState.UNSURVEYED;
            }
            else
            {
                state = PlanetInteractionState.SURVEY_COMPLETE;
            }
        }
        else
        {
            state = PlanetInteractionState.SURVEY_COMPLETE;
        }

        UpdatePrompt();
    }

    /// <summary>
    /// Called from AnomalyManager.EndSurvey. An incomplete survey leaves the planet open to another
    /// survey through CanStartSurvey.
    /// </summary>
    public void SurveyReturned(bool isComplete) {
        _surveying = false;

        if (isComplete) {
            state = PlanetInteractionState.SURVEY_COMPLETE;
        } else {
            state = PlanetInteractionState.SURVEY_INCOMPLETE;
        }

        UpdatePrompt();
    }

    /// <summary>
    /// The checks run in order: scan status, then whether landing is allowed, then the anomaly. For
    /// example, an unsurveyable planet with a surface anomaly shows only 'Surface Landing
    /// Impossible'.
    /// </summary>
    private void UpdatePrompt()
    {
        if (!IsScanned)
        {
            // The null checks let the prompt show even when there is no ship or Surveyor.
            if (Player.PlayerShip != null && Player.PlayerShip.Surveyor != null && Player.PlayerShip.Surveyor.CanSurvey)
            {
                UIManager.Instance.interactionPrompt.SetText(PlanetName + ": Unsurveyed", "Press 'X' to Scan");
            }
            else {
                UIManager.Instance.interactionPrompt.SetText(PlanetName, "");
            }
        }
        else if (!surveyable)
        {
            UIManager.Instance.interactionPrompt.SetText(PlanetName + ": Scan Complete", "Surface Landing Impossible");
        }
        else if (anomaly != null && anomaly.surfaceEncounter)
        {
            if (_surveying) {
                UIManager.Instance.interactionPrompt.SetText(PlanetName + ": Surface anomaly detected", "Survey in progress");
            }
            else if (state == PlanetInteractionState.UNSURVEYED || state ==PlanetInteractionState.SURVEY_INCOMPLETE) {
                // Player has fought recently, no new surveys.
                if (Player.InCombat)
                {
                    UIManager.Instance.interactionPrompt.SetText(PlanetName + ": Surface anomaly detected", "Can't start survey with hostiles near");
                }
                else
                {
                    if (state == PlanetInteractionState.UNSURVEYED)
                    {
                        UIManager.Instance.interactionPrompt.SetText(PlanetName + ": Surface anomaly detected", "Press 'X' to launch survey team");
                    }
                    else
                    {
                        UIManager.Instance.interactionPrompt.SetText(PlanetName + ": Further investigation possible", "Press 'X' to re-survey planet");
                    }
                }
            }
            else
            {
                // Only SURVEY_COMPLETE reaches this branch.
                UIManager.Instance.interactionPrompt.SetText(PlanetName + ": Survey complete", "");
            }
        }
        else {
            UIManager.Instance.interactionPrompt.SetText(PlanetName + ": No surface anomalies detected", "");
        }
    }
}
