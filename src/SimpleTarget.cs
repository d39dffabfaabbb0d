/*
 * Moves a target back and forth between its start and a point distance units along one of its own
 * axes. Init records both points, turns the factor into seconds per leg and sizes the target by
 * difficulty. Activate returns it to the start and shows it, Update alternates legs, and Hit
 * reports to GameManager and hides it.
 */
using UnityEngine;

public enum MovingAxis
{
	x = 0,
	y = 1,
	z = 2,

}

/// <summary>
/// Цель с простым перемещением
/// </summary>
public class SimpleTarget : MonoBehaviour
{
    public Vector3 destinationPoint;
    public MovingAxis moveAxis;
    public float distance;

    private float speed;
    private float timer;

    private bool isForward;

    private Vector3 basePos, finPos;

    // Инициализация
    public void Init(float factor)
    {
        basePos = transform.localPosition;
        switch (moveAxis)
        {
            case MovingAxis.x:
                finPos = basePos + transform.right * distance;
                break;
            case MovingAxis.y:
                finPos = basePos + transform.up * distance;
                break;
            case MovingAxis.z:
                finPos = basePos + transform.forward * distance;
                break;
        }

        // Must follow the switch, since the leg time is measured between basePos and finPos.
        SetSpeed(factor);

        if (GameManager.getInstance.difficulty != 3)
        {
            // Difficulty 0, 1 and 2 give scale 170, 140 and 110, and difficulty 3 uses
            // customParams[2].
            transform.localScale = new Vector3(170 - 30 * GameManager.getInstance.difficulty, 170 - 30 * GameManager.getInstance.difficulty, 170 - 30 * GameManager.getInstance.difficulty);
        }
        else
        {
            transform.localScale = new Vector3(GameManager.getInstance.customParams[2], GameManager.getInstance.customParams[2], GameManager.getInstance.customParams[2]);
        }
    }

    // Установка скоростного фактора
    public void SetSpeed(float factor)
    {
        // The result is seconds per leg: a 10-unit leg with factor 5 takes 2 seconds.
        speed = Vector3.Distance(basePos, finPos) / factor;
    }

    // Активация
    public void Activate()
    {
        transform.localPosition = basePos;
        timer = Time.time;
        isForward = true;

        gameObject.SetActive(true);
    }

    // Попадание
    public void Hit()
    {
        GameManager.getInstance.DestroyTarget(transform);
        gameObject.SetActive(false);
    }

    void Update()
    {

        // When a leg's time runs out, the direction flips and the timer restarts, so the target
        // swings without end.
        if (Time.time > timer + speed)
        {
            isForward = !isForward;
            timer = Time.time;
        }

        if (isForward)
        {
            transform.localPosition = Vector3.Lerp(basePos, finPos, (Time.time - timer) / speed);
        }
        else
        {
            transform.localPosition = Vector3.Lerp(finPos, basePos, (Time.time - timer) / speed);
        }
    }
}
