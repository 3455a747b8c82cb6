namespace Proto.GameModel
{
    /// <summary>
    /// Movement-state codes for motion and animation, not contiguous: values jump from 5 to 14. No
    /// member is 0, so a default-initialized MoveStatus matches no named state.
    /// </summary>
    public enum MoveStatus
    {
        Idle = 1,
        Run = 2,
        Walk = 3,
        FlyIdle = 4,
        FlyRun = 5,
        Down = 14,
        Sprint = 15,
        JumpUp = 16,
        JumpDown = 17,
        JumpLeft = 18,
        JumpRight = 19,
        Slide = 20,
        TurnLeft = 21,
        LeftRun = 22,
        TurnRight = 23,
        RightRun = 24,
    }
}
