/*
 * Shows the tutorial's three panels one at a time through nextButton; any other value closes the
 * tutorial, sets isTutorialRunning false and restores Time.timeScale to 1. MoveFinger, MoveBoth
 * and MoveFingerAway chain through DOTween completion callbacks into an endless loop. The finger
 * moves onto the plane, the plane slides 25 units right and back, and then the finger slides 50
 * units left.
 */
using UnityEngine;
using DG.Tweening;

//<summary>
//Script controls Tutorial Panel Animation
//<summary>

public class GameTutorial : MonoBehaviour
{
    public GameObject panelPlayer;
    public GameObject panelPowerUp;
    public GameObject panelResources;
    public Transform plane;
    public Transform finger;

    private void OnEnable()
    {
    }

    void MoveFinger()
    {
        finger.DOMove(plane.position, 0.5f).SetEase(Ease.Linear).OnComplete(MoveBoth);
    }

    void MoveBoth()
    {
        plane.DOLocalMoveX(plane.localPosition.x + 25, 1).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo).OnComplete(MoveFingerAway);
    }

    void MoveFingerAway()
    {
        finger.DOLocalMoveX(finger.localPosition.x - 50, 0.5f).SetEase(Ease.Linear).OnComplete(MoveFinger);
    }

    public void nextButton(int type)
    {
        if (type == 1)
        {
            PanelSwitch(true, false, false);
        }
        else if (type == 2)
        {
            PanelSwitch(false, true, false);
        }
        else if (type == 3)
        {
            PanelSwitch(false, false, true);
        }
        else
        {
            DatabaseManager.Instance.isTutorialRunning = false;
            Time.timeScale = 1;
            gameObject.SetActive(false);
        }
    }

    void PanelSwitch(bool showPlayer, bool showPowerUp, bool showResources)
    {
        panelPlayer.SetActive(showPlayer);
        panelPowerUp.SetActive(showPowerUp);
        panelResources.SetActive(showResources);
    }
}
