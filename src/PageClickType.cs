/*
 * Kind of click tip an NPC shows. normal keeps the page's own sprite; every other value names the
 * "Icon_Click" sprite that ShowClickTipByType puts on the enter button. NPCs pick it in the
 * Inspector.
 */

public enum PageClickType
{
    normal,
    gonghui,
    chongwujia,
    yaoshuidian,
    zahuodian,
    shicaidian,
    muchang
}
