/*
 * Converts between 2D vectors and four-way Direction values with static helpers that share no
 * state. The enemy helper picks the dominant axis of a distance vector. The player helper keeps
 * the previous facing while motion continues along it, then falls back to the velocity's sign. The
 * translator turns each Direction into the unit vector pointing the opposite way.
 */
using UnityEngine;

public class RendingDirection : MonoBehaviour
{
    public static Direction DetermineEnemyDirection(Vector3 Distance)
    {
        // Ties in magnitude go to the y branch. The result is opposite to the sign: for example
        // (3, -5, 0) has |3| < |5| and negative y, so it returns Up.
        if (Mathf.Abs(Distance.x) > Mathf.Abs(Distance.y))
        {
            if (Distance.x > 0f)
            {
                return Direction.Left;
            }
            else
            {
                return Direction.Right;
            }
        }
        else
        {
            if (Distance.y > 0f)
            {
                return Direction.Down;
            }
            else
            {
                return Direction.Up;
            }
        }
    }

    public static Direction DeterminePlayerDirection(Vector3 Velocity, Vector3 PreviousVelocity, Direction PreviousDirection)
    {
        // A zero component in vec means that axis's velocity is unchanged from PreviousVelocity.
        Vector3 vec = Velocity - PreviousVelocity;
        switch (PreviousDirection)
        {
        case Direction.Up:
            // Facing holds while movement continues in it. It turns sideways only when the
            // sideways speed is nonzero and unchanged from PreviousVelocity.
            if (Velocity.y > 0f)
            {
                return PreviousDirection;
            }
            else if (Velocity.x != 0 && vec.x == 0f)
            {
                if (Velocity.x > 0f)
                {
                    return Direction.Right;
                }
                else
                {
                    return Direction.Left;
                }
            }
            break;
        case Direction.Down:
            if (Velocity.y < 0f)
            {
                return PreviousDirection;
            }
            else if (Velocity.x != 0 && vec.x == 0f)
            {
                if (Velocity.x > 0f)
                {
                    return Direction.Right;
                }
                else
                {
                    return Direction.Left;
                }
            }
            break;
        case Direction.Left:
            if (Velocity.x < 0f)
            {
                return PreviousDirection;
            }
            else if (Velocity.y != 0 && vec.y == 0f)
            {
                if (Velocity.y > 0f)
                {
                    return Direction.Up;
                }
                else
                {
                    return Direction.Down;
                }
            }
            break;
        case Direction.Right:
            if (Velocity.x > 0f)
            {
                return PreviousDirection;
            }
            else if (Velocity.y != 0 && vec.y == 0f)
            {
                if (Velocity.y > 0f)
                {
                    return Direction.Up;
                }
                else
                {
                    return Direction.Down;
                }
            }
            break;
        }
        // This is reached when no case returned. x wins over y, so Velocity (2, -1) after Up with
        // a changing x gives Right. A zero velocity keeps PreviousDirection.
        if (Velocity.x > 0f)
        {
            return Direction.Right;
        }
        else if (Velocity.x < 0f)
        {
            return Direction.Left;
        }
        else if (Velocity.y > 0f)
        {
            return Direction.Up;
        }
        else if (Velocity.y < 0f)
        {
            return Direction.Down;
        }
        return PreviousDirection;
    }

    public static Vector3 TranslateDirectionEnum(Direction D)
    {
        // The default branch covers Right and any other value, returning left.
        switch (D)
        {
        case Direction.Up:
            return Vector3.down;
        case Direction.Down:
            return Vector3.up;
        case Direction.Left:
            return Vector3.right;
        default:
            return Vector3.left;
        }
    }
}
