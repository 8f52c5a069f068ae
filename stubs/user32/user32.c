/*
 * Stands in for the Windows user32.dll entry points the console dialogs call (017's driver library
 * import wizard and 042's software gallery wizard): HideCaret, GetSystemMenu and EnableMenuItem.
 * Mono's WinForms has no user32; as user32 does, this library keeps for each window its system
 * menu (Restore, Move, Size, Minimize, Maximize, Close, each enabled, greyed or disabled) and how
 * often its caret was hidden, so a dialog can grey its title-bar Close and hide a caret as on Windows.
 */
#include <stdint.h>
#include <stdlib.h>

#define MF_BYPOSITION 0x400u
#define MF_STATE (0x1u | 0x2u) /* MF_GRAYED | MF_DISABLED */
#define MENU_ITEMS 6
#define MAX_WINDOWS 256

static const unsigned int menu_commands[MENU_ITEMS] = {
    0xF120 /* SC_RESTORE */, 0xF010 /* SC_MOVE */, 0xF000 /* SC_SIZE */,
    0xF020 /* SC_MINIMIZE */, 0xF030 /* SC_MAXIMIZE */, 0xF060 /* SC_CLOSE */
};

struct window {
    intptr_t handle;
    unsigned int item_state[MENU_ITEMS];
    int caret_hidden;
};

static struct window windows[MAX_WINDOWS];
static int window_count;

static struct window *find_window(intptr_t handle, int add)
{
    int i;
    for (i = 0; i < window_count; i++)
        if (windows[i].handle == handle) return &windows[i];
    if (!add || handle == 0 || window_count == MAX_WINDOWS) return NULL;
    windows[window_count].handle = handle;
    return &windows[window_count++];
}

/* The window's system menu (its handle is the window's entry); bRevert puts the menu back to its
   default state and returns NULL, as user32 does. */
void *GetSystemMenu(intptr_t hWnd, int bRevert)
{
    struct window *window = find_window(hWnd, 1);
    int i;
    if (window == NULL) return NULL;
    if (bRevert) {
        for (i = 0; i < MENU_ITEMS; i++) window->item_state[i] = 0;
        return NULL;
    }
    return window;
}

/* Enables, greys or disables a menu item found by command (MF_BYCOMMAND) or position
   (MF_BYPOSITION); returns the item's previous state, or -1 when the menu has no such item. */
int EnableMenuItem(void *hMenu, unsigned int uIDEnableItem, unsigned int uEnable)
{
    struct window *window = hMenu;
    unsigned int previous;
    int i, item = -1;
    if (window < windows || window >= windows + window_count) return -1;
    for (i = 0; i < MENU_ITEMS; i++)
        if ((uEnable & MF_BYPOSITION) ? (unsigned int)i == uIDEnableItem : menu_commands[i] == uIDEnableItem) item = i;
    if (item < 0) return -1;
    previous = window->item_state[item];
    window->item_state[item] = uEnable & MF_STATE;
    return (int)previous;
}

/* Hides the window's caret; each hide needs a ShowCaret to undo it. Fails for no window. */
int HideCaret(intptr_t hWnd)
{
    struct window *window = find_window(hWnd, 1);
    if (window == NULL) return 0;
    window->caret_hidden++;
    return 1;
}
