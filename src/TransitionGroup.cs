/*
 * Shows or hides a CanvasGroup and all TransitionElement children together. The alpha fade and
 * every element motion run in parallel inside one sequence. Hiding ends by deactivating the
 * GameObject. Setup is lazy, so SetVisible works even before Awake, and ITransitionGroupHandler
 * children are told about each show or hide.
 */
using ActionEngine;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public sealed class TransitionGroup : MonoBehaviour
{
    public bool hideOnAwake;

    private CanvasGroup canvasGroup;
    private TransitionElement[] childElements;
    private ITransitionGroupHandler[] groupHandlers;

    /// <summary>
    /// Lets EnsureSetup run only once, whether it is first reached from Awake or from SetVisible.
    /// </summary>
    private bool hasSetup;

    private void Awake()
    {
        EnsureSetup();
    }

    private void OnDestroy()
    {
        actionInstance.Kill();
    }

    private void EnsureSetup()
    {
        if (hasSetup)
            return;

        hasSetup = true;
        canvasGroup = GetComponent<CanvasGroup>();
        // Passing true includes inactive children, since the group is often inactive while it is
        // hidden.
        childElements = GetComponentsInChildren<TransitionElement>(true);
        groupHandlers = GetComponentsInChildren<ITransitionGroupHandler>(true);

        foreach (var child in childElements)
        {
            child.Refresh();
        }

        // Applies the initial visibility with no tween.
        SetVisible(!hideOnAwake, false);
    }

    /// <summary>
    /// When true, sequences are started with EnqueueAsForever rather than AE.Play.
    /// </summary>
    public bool isPermanentInstance;

    public void SetIsPermanentInstance(bool isPermanent)
    {
        this.isPermanentInstance = isPermanent;
    }

    private ActionInstance actionInstance = new ActionInstance();
    
    public void SetVisible(bool visible, bool tween = true)
    {
        EnsureSetup();
        
        // 켤 때 비활성화 되어 있다면 활성화시킴
        if (visible)
            gameObject.SetActive(true);
        
        // 액션 끊기
        actionInstance.Kill();

        // Fades in over 0.3 s or out over 0.4 s.
        var all = AE.Parallel(
            canvasGroup.AEFade(visible ? 1 : 0, visible ? 0.3f : 0.4f)
        );

        foreach (TransitionElement element in childElements)
        {
            var act = visible ? element.Show() : element.Hide();
            all.AddAction(act);
        }

        var allSeq = AE.Sequence(all);

        // 끌 거면 비활성화를 시킴
        if (visible == false)
        {
            // Deactivation is the last step of the sequence, so it happens only after all hide
            // motions finish.
            allSeq.AddAction(AE.Script(() =>
            {
                gameObject.SetActive(false);
            }));
        }

        if (isPermanentInstance)
        {
            AE.EnqueueAsForever(allSeq, actionInstance).Play(false);
        }
        else
        {
            AE.Play(allSeq, actionInstance);
        }

        // Completing at once applies the end state immediately, including the deactivation when
        // hiding.
        if (!tween)
            actionInstance.Complete();

        // Input blocking changes at once rather than after the fade, so a hiding group stops
        // taking raycasts straight away.
        canvasGroup.blocksRaycasts = visible;

        foreach (var handler in groupHandlers)
        {
            if (visible)
                handler.OnGroupShow();
            else
                handler.OnGroupHide();
        }
    }

    public void Show()
    {
        SetVisible(true);
    }

    public void Hide(bool tween = true)
    {
        SetVisible(false, tween);
    }
}
