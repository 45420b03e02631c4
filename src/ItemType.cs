/*
 * Item Type numbers compared with PLPItemData.Type, which is an int, so they are int constants.
 * HatchBall is the pet egg, Type 2: PanelCity_Hatch hatches Type 2 items, and the egg ids
 * 2702xxxx carry that number in their third and fourth digits. Ball is Type 0, the special items
 * whose ids start 2700, among them the capture ball 27000000.
 */

public static class ItemType
{
    public const int Ball = 0;
    public const int HatchBall = 2;
}
