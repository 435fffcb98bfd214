using UnityEngine;

/// <summary>
/// A panel opened and closed through UIManager.OpenModal/CloseModal. Open and close play as a
/// short fade of its CanvasGroup (unscaled time), then send OpenComplete or CloseComplete to its
/// object, as the panels' animation events did.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class ModalDialogue : MonoBehaviour
{
    public float fadeTime = 0.25f;

    private CanvasGroup _group;
    private float _target;
    private string _completeMessage;

    private CanvasGroup Group
    {
        get
        {
            if (_group == null)
            {
                _group = GetComponent<CanvasGroup>();
            }
            return _group;
        }
    }

    public void Open()
    {
        gameObject.SetActive(true);
        Group.alpha = 0f;
        Group.interactable = true;
        _target = 1f;
        _completeMessage = "OpenComplete";
    }

    public void Close()
    {
        Group.interactable = false;
        _target = 0f;
        _completeMessage = "CloseComplete";
    }

    void Update()
    {
        if (_completeMessage == null)
        {
            return;
        }

        Group.alpha = Mathf.MoveTowards(Group.alpha, _target, Time.unscaledDeltaTime / fadeTime);
        if (Group.alpha == _target)
        {
            string message = _completeMessage;
            _completeMessage = null;
            SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }
    }
}
