/*
 * Loops a DOTween animation for as long as the object is enabled. OnEnable saves the local
 * position and starts Move, and OnDisable kills the tweens on the transform and Image and puts the
 * position back. With IsMove false, the Image alpha pulses between 1 and 0.3. Otherwise MoveType
 * selects a back-and-forth shift along X or Y, a shift that snaps back, or a rotation through
 * _rotate. The last OnComplete of each cycle calls Move again, which keeps the loop running.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Type = System.Type;

public class IconMove : MonoBehaviour {
    private Vector3 pos = new Vector3();
    public bool IsMove;
    public Transform[] _rotate;
    public enum type
    {
        left,
        right,
        top,
        down,
        rotate,
        move
    };

    public type MoveType;
    public float time = 0.5f;
    public float value = 10f;
    int a;
    float angles = 720;
    float WaiteTime = 1f;

    void OnEnable()
    {
        // The saved position lets OnDisable undo a shift that was cut off halfway.
        pos = transform.localPosition;
        Move();
    }

    void OnDisable()
    {
        // Killing the tweens also drops their pending OnComplete callbacks, so the Move chain
        // stops.
        transform.DOKill();
        Image image = GetComponent<Image>();
        if (image != null)
        {
            image.DOKill();
        }
        transform.localPosition = pos;
    }

    // Update is called once per frame
    void Update () 
    {
       
    }

   public void Move()
    {
        if (!IsMove)
        {
            // The pulse needs an Image component on the object; without one this line throws.
            Color color = GetComponent<Image>().color;
            color.a = 1f;
            GetComponent<Image>().color = color;
            color.a = 0.3f;
            // Each half of the pulse lasts time, so the default 0.5 gives one full cycle per
            // second.
            transform.GetComponent<Image>().DOColor(color, time).OnComplete(()=>
            {
                color.a = 1f;
                transform.GetComponent<Image>().DOColor(color, time).OnComplete(() =>
                {
                    Move();
                });
            });
            return;
        }
        switch (MoveType)
        {
            case IconMove.type.left:
                // Moves toward +value first, then back; for example, x 0 with value 10 goes to 10
                // and returns to 0.
                transform.DOLocalMoveX(transform.localPosition.x + value, time).OnComplete(() =>
                {
                    // The return tween starts from the current x, so it ends at the starting point
                    // before the next cycle.
                    transform.DOLocalMoveX(transform.localPosition.x - value, time).OnComplete(() =>
                    {
                        Move();
                    });
                });
                break;
            case IconMove.type.right:
                transform.DOLocalMoveX(transform.localPosition.x - value, time).OnComplete(() =>
                {
                    transform.DOLocalMoveX(transform.localPosition.x + value, time).OnComplete(() =>
                    {
                        Move();
                    });
                });
                break;
            case IconMove.type.top:
                transform.DOLocalMoveY(transform.localPosition.y + value, time).OnComplete(() =>
                {
                    transform.DOLocalMoveY(transform.localPosition.y - value, time).OnComplete(() =>
                    {
                        Move();
                    });
                });
                break;
            case IconMove.type.down:
                transform.DOLocalMoveY(transform.localPosition.y - value, time).OnComplete(() =>
                {
                    transform.DOLocalMoveY(transform.localPosition.y + value, time).OnComplete(() =>
                    {
                        Move();
                    });
                });
                break;
            case IconMove.type.rotate:
                StartRotate();
                break;
            case IconMove.type.move:
                // This local pos shadows the field; the icon snaps back to it instead of tweening
                // back.
                Vector3 pos = transform.localPosition;
                transform.DOLocalMoveX(transform.localPosition.x + value, time).OnComplete(() =>
                {
                    transform.localPosition = pos;
                    Move();
                });

                break;
        }
    }

    public void StartRotate()
    {
        // Spins the current transform to 720 degrees around Y over time, then resets it to zero.
        DOTween.To(() => _rotate[a].eulerAngles, (temp) =>
        {
            _rotate[a].eulerAngles = temp;
        }, new Vector3(0, angles, 0), time).OnComplete(() => {
            _rotate[a].eulerAngles = new Vector3(0, 0, 0);
            // A tween from zero to zero lasting WaiteTime acts as a one-second pause before the
            // next transform.
            DOTween.To(() => _rotate[a].eulerAngles, (temp) =>
            {
                _rotate[a].eulerAngles = temp;
            }, new Vector3(0, 0, 0), WaiteTime).OnComplete(() =>
            {
                a++;

                // The index wraps, so with three transforms the order is 0, 1, 2, 0; an empty
                // _rotate array throws on the first access.
                if (a == _rotate.Length)
                {
                    a = 0;
                }

                StartRotate();
            });
        });
    }
}
