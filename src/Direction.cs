//* 角色面向（PlayerMovement / RendingDirection 使用）
public enum Direction
{
    Up,
    Down,
    Left,
    Right,
}
