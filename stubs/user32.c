/*
 * Stand-in for user32's system menu, for running PBrowser off Windows, where user32 does not
 * exist. Built with gcc into libuser32.so, which Mono loads for DllImport("user32.dll").
 * GetSystemMenu returns one menu for each window; AppendMenuW appends the item and returns TRUE.
 * Nothing draws the menu.
 */
#include <stdint.h>
#include <stdlib.h>

typedef struct Item
{
    unsigned int flags;
    uintptr_t id;
    uint16_t *text;
    struct Item *next;
} Item;

typedef struct Menu
{
    void *window;
    Item *items;
    struct Menu *next;
} Menu;

static Menu *menus;

void *GetSystemMenu(void *window, int revert)
{
    Menu *menu;

    for (menu = menus; menu != NULL && menu->window != window; menu = menu->next)
        ;

    if (menu == NULL)
    {
        menu = calloc(1, sizeof(Menu));
        menu->window = window;
        menu->next = menus;
        menus = menu;
    }

    /* Revert restores the default menu, which holds none of the appended items. */
    if (revert)
    {
        while (menu->items != NULL)
        {
            Item *item = menu->items;
            menu->items = item->next;
            free(item->text);
            free(item);
        }
        return NULL;
    }

    return menu;
}

int AppendMenuW(void *handle, unsigned int flags, uintptr_t id, const uint16_t *text)
{
    Menu *menu = handle;
    Item **last = &menu->items;
    Item *item = calloc(1, sizeof(Item));
    size_t length = 0;

    item->flags = flags;
    item->id = id;

    if (text != NULL)
    {
        while (text[length] != 0)
            length++;

        item->text = calloc(length + 1, sizeof(uint16_t));
        for (size_t i = 0; i < length; i++)
            item->text[i] = text[i];
    }

    while (*last != NULL)
        last = &(*last)->next;
    *last = item;

    return 1;
}
