/*
 * Answer state of the confirm page. Each Show call sets Wait, and the yes and no buttons set Yes
 * or No before the page hides.
 */

public enum PageConfirmResult
{
    Wait,
    Yes,
    No
}
