/*
 * Stand-in for the Windows API (user32.dll) on Linux: a small native library that Mono loads for
 * DllImport("user32.dll") through the <dllmap> in DalneTo.dll.config. It is not the Windows API.
 * Windows are this X11 display's top-level windows: the client windows that a window manager marks
 * with WM_STATE (below its frames when it reparents), or, where no manager marks one, the children
 * of the root window. They are found by title, activated (through the manager's _NET_ACTIVE_WINDOW
 * when one runs, else raised and focused directly), their rectangles read. Cursor, mouse and key
 * events go through XTest. A window handle is given in the form Mono's Form.Handle has: the first
 * child of the top-level window (Mono's client window), or the top-level window itself when it has
 * no child. The foreground window is the one with the input focus, or under the pointer while the
 * focus is the root window or follows the pointer (the X default when no window manager runs).
 * Hotkeys are key grabs on the root window that reach the registering window as WM_HOTKEY; the
 * low-level keyboard hook sees every key pressed on the display through the RECORD extension. Its
 * limit: RECORD reports a key at about the time Mono handles it, not before, so the last key of a
 * round can be missed and the last key of a shortcut (the E of Alt+E) can be counted on the text
 * that the shortcut has just loaded. It also holds kernel32's GetModuleHandle and SetLocalTime.
 */
#include <X11/Xlib.h>
#include <X11/Xatom.h>
#include <X11/Xutil.h>
#include <X11/keysym.h>
#include <X11/XKBlib.h>
#include <X11/extensions/XTest.h>
#include <X11/extensions/record.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct { int Left, Top, Right, Bottom; } RECT;
typedef struct { int X, Y; } POINT;
typedef int (*EnumWindowsProc)(intptr_t hWnd, intptr_t lParam);

static Display *dpy;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static Display *display(void)
{
	if (!dpy) {
		XInitThreads();
		dpy = XOpenDisplay(NULL);
	}
	return dpy;
}

/* whether a window manager marks w as one of its clients (the WM_STATE property) */
static int managed(Window w)
{
	Atom type = None;
	int format;
	unsigned long count, after;
	unsigned char *data = NULL;
	XGetWindowProperty(dpy, w, XInternAtom(dpy, "WM_STATE", False), 0, 0, False, AnyPropertyType,
			   &type, &format, &count, &after, &data);
	if (data) XFree(data);
	return type != None;
}

/* whether a window manager runs: a client redirects the root window's children */
static int manager_runs(void)
{
	XWindowAttributes root;
	return XGetWindowAttributes(dpy, DefaultRootWindow(dpy), &root) && (root.all_event_masks & SubstructureRedirectMask);
}

/* the window at or below w that a manager marks as its client; 0 when none is */
static Window marked_below(Window w)
{
	Window root, parent, *children, found = 0;
	unsigned int n;
	if (managed(w)) return w;
	if (XQueryTree(dpy, w, &root, &parent, &children, &n) && children) {
		for (unsigned int i = 0; i < n && !found; i++) found = marked_below(children[i]);
		XFree(children);
	}
	return found;
}

/* the client window that a child of the root window holds: itself where no manager runs or marks one */
static Window client_of(Window w)
{
	Window found = manager_runs() ? marked_below(w) : 0;
	return found ? found : w;
}

/* the top-level window that holds w: the client window a manager marks, else the child of the root */
static Window top_level(Window w)
{
	Window root, parent, *children;
	unsigned int n;
	while (w && XQueryTree(dpy, w, &root, &parent, &children, &n)) {
		if (children) XFree(children);
		if (managed(w)) return w;
		if (parent == root) return client_of(w);
		w = parent;
	}
	return 0;
}

/* the handle form of a top-level window */
static intptr_t handle_of(Window top)
{
	Window root, parent, *children;
	unsigned int n;
	Window h = top;
	if (XQueryTree(dpy, top, &root, &parent, &children, &n) && children) {
		if (n > 0) h = children[0];
		XFree(children);
	}
	return (intptr_t)h;
}

/* top-level windows, topmost first; free with XFree */
static Window *top_levels(unsigned int *n)
{
	Window root, parent, *children = NULL;
	if (!XQueryTree(dpy, DefaultRootWindow(dpy), &root, &parent, &children, n)) { *n = 0; return NULL; }
	for (unsigned int i = 0; i < *n; i++) children[i] = client_of(children[i]);
	for (unsigned int i = 0; i < *n / 2; i++) {
		Window t = children[i]; children[i] = children[*n - 1 - i]; children[*n - 1 - i] = t;
	}
	return children;
}

/* UTF-8 title (_NET_WM_NAME, else WM_NAME); free with free() */
static char *title_of(Window w)
{
	Atom type; int format; unsigned long count, after; unsigned char *data = NULL;
	Atom name = XInternAtom(dpy, "_NET_WM_NAME", False), utf8 = XInternAtom(dpy, "UTF8_STRING", False);
	if (XGetWindowProperty(dpy, w, name, 0, 4096, False, utf8, &type, &format, &count, &after, &data) == Success && data) {
		char *s = strdup((char *)data);
		XFree(data);
		return s;
	}
	char *old = NULL;
	if (XFetchName(dpy, w, &old) && old) {
		char *s = strdup(old);
		XFree(old);
		return s;
	}
	return NULL;
}

static int class_is(Window w, const char *cls)
{
	XClassHint hint;
	int same = 0;
	if (!XGetClassHint(dpy, w, &hint)) return 0;
	same = (hint.res_class && !strcmp(hint.res_class, cls)) || (hint.res_name && !strcmp(hint.res_name, cls));
	if (hint.res_name) XFree(hint.res_name);
	if (hint.res_class) XFree(hint.res_class);
	return same;
}

intptr_t FindWindow(const char *className, const char *windowName)
{
	intptr_t found = 0;
	unsigned int n;
	pthread_mutex_lock(&lock);
	if (display()) {
		Window *wins = top_levels(&n);
		for (unsigned int i = 0; i < n && !found; i++) {
			if (className && !class_is(wins[i], className)) continue;
			if (windowName) {
				char *t = title_of(wins[i]);
				int same = t && !strcmp(t, windowName);
				free(t);
				if (!same) continue;
			}
			found = handle_of(wins[i]);
		}
		if (wins) XFree(wins);
	}
	pthread_mutex_unlock(&lock);
	return found;
}

int EnumWindows(EnumWindowsProc proc, intptr_t lParam)
{
	unsigned int n;
	intptr_t *handles;
	pthread_mutex_lock(&lock);
	if (!display()) { pthread_mutex_unlock(&lock); return 0; }
	Window *wins = top_levels(&n);
	handles = calloc(n + 1, sizeof(intptr_t));
	for (unsigned int i = 0; i < n; i++) handles[i] = handle_of(wins[i]);
	if (wins) XFree(wins);
	pthread_mutex_unlock(&lock);
	/* the callback may call back into this library */
	for (unsigned int i = 0; i < n; i++)
		if (!proc(handles[i], lParam)) break;
	free(handles);
	return 1;
}

int IsWindowVisible(intptr_t hWnd)
{
	XWindowAttributes attr;
	int visible = 0;
	pthread_mutex_lock(&lock);
	if (display()) {
		Window top = top_level((Window)hWnd);
		visible = top && XGetWindowAttributes(dpy, top, &attr) && attr.map_state == IsViewable;
	}
	pthread_mutex_unlock(&lock);
	return visible;
}

/* copies the title as UTF-16, returns its length in UTF-16 units */
int GetWindowText(intptr_t hWnd, uint16_t *buf, int max)
{
	int len = 0;
	if (max <= 0) return 0;
	pthread_mutex_lock(&lock);
	if (display()) {
		Window top = top_level((Window)hWnd);
		char *t = top ? title_of(top) : NULL;
		const unsigned char *p = (const unsigned char *)t;
		while (p && *p && len < max - 1) {
			uint32_t c = *p++;
			int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
			if (more) c &= 0x3F >> more;
			while (more-- && (*p & 0xC0) == 0x80) c = (c << 6) | (*p++ & 0x3F);
			if (c >= 0x10000) {
				if (len + 2 > max - 1) break;
				c -= 0x10000;
				buf[len++] = 0xD800 | (c >> 10);
				buf[len++] = 0xDC00 | (c & 0x3FF);
			} else buf[len++] = (uint16_t)c;
		}
		free(t);
	}
	buf[len] = 0;
	pthread_mutex_unlock(&lock);
	return len;
}

intptr_t GetForegroundWindow(void)
{
	Window focus = 0;
	int revert;
	intptr_t h = 0;
	pthread_mutex_lock(&lock);
	if (display()) {
		XGetInputFocus(dpy, &focus, &revert);
		if (focus == PointerRoot || focus == DefaultRootWindow(dpy)) {
			/* keys go to the window under the pointer */
			Window root, child;
			int x, y, wx, wy;
			unsigned int mask;
			if (XQueryPointer(dpy, DefaultRootWindow(dpy), &root, &child, &x, &y, &wx, &wy, &mask))
				focus = child;
		}
		if (focus > PointerRoot) {
			Window top = top_level(focus);
			if (top) h = handle_of(top);
		}
	}
	pthread_mutex_unlock(&lock);
	return h;
}

void SwitchToThisWindow(intptr_t hWnd, int altTab)
{
	pthread_mutex_lock(&lock);
	if (display()) {
		Window top = top_level((Window)hWnd);
		if (top && manager_runs()) {
			/* ask the window manager to activate the window (EWMH), as a pager does */
			XEvent m;
			memset(&m, 0, sizeof m);
			m.xclient.type = ClientMessage;
			m.xclient.window = top;
			m.xclient.message_type = XInternAtom(dpy, "_NET_ACTIVE_WINDOW", False);
			m.xclient.format = 32;
			m.xclient.data.l[0] = 2;
			m.xclient.data.l[1] = CurrentTime;
			XSendEvent(dpy, DefaultRootWindow(dpy), False, SubstructureRedirectMask | SubstructureNotifyMask, &m);
			XSync(dpy, False);
		} else if (top) {
			XMapRaised(dpy, top);
			XSync(dpy, False);
			XSetInputFocus(dpy, top, RevertToParent, CurrentTime);
			XSync(dpy, False);
		}
	}
	pthread_mutex_unlock(&lock);
}

int GetWindowRect(intptr_t hWnd, RECT *rect)
{
	XWindowAttributes attr;
	Window child;
	int x, y, ok = 0;
	pthread_mutex_lock(&lock);
	if (display()) {
		Window top = top_level((Window)hWnd);
		if (top && XGetWindowAttributes(dpy, top, &attr)
		    && XTranslateCoordinates(dpy, top, attr.root, 0, 0, &x, &y, &child)) {
			rect->Left = x; rect->Top = y;
			rect->Right = x + attr.width; rect->Bottom = y + attr.height;
			ok = 1;
		}
	}
	pthread_mutex_unlock(&lock);
	return ok;
}

int GetCursorPos(POINT *p)
{
	Window root, child;
	int wx, wy, ok = 0;
	unsigned int mask;
	pthread_mutex_lock(&lock);
	if (display())
		ok = XQueryPointer(dpy, DefaultRootWindow(dpy), &root, &child, &p->X, &p->Y, &wx, &wy, &mask);
	pthread_mutex_unlock(&lock);
	return ok;
}

int SetCursorPos(int x, int y)
{
	pthread_mutex_lock(&lock);
	if (display()) {
		XTestFakeMotionEvent(dpy, DefaultScreen(dpy), x, y, CurrentTime);
		XSync(dpy, False);
	}
	pthread_mutex_unlock(&lock);
	return dpy != NULL;
}

static void button(unsigned int b, int down)
{
	XTestFakeButtonEvent(dpy, b, down, CurrentTime);
}

void mouse_event(unsigned int flags, int dx, int dy, unsigned int data, uintptr_t extra)
{
	pthread_mutex_lock(&lock);
	if (display()) {
		if (flags & 0x0001) {
			if (flags & 0x8000)
				XTestFakeMotionEvent(dpy, DefaultScreen(dpy),
						     (int)((long)dx * DisplayWidth(dpy, DefaultScreen(dpy)) / 65536),
						     (int)((long)dy * DisplayHeight(dpy, DefaultScreen(dpy)) / 65536), CurrentTime);
			else
				XTestFakeRelativeMotionEvent(dpy, dx, dy, CurrentTime);
		}
		if (flags & 0x0002) button(1, True);
		if (flags & 0x0004) button(1, False);
		if (flags & 0x0008) button(3, True);
		if (flags & 0x0010) button(3, False);
		if (flags & 0x0020) button(2, True);
		if (flags & 0x0040) button(2, False);
		if (flags & 0x0080) button((data & 2) ? 9 : 8, True);
		if (flags & 0x0100) button((data & 2) ? 9 : 8, False);
		if (flags & 0x0800) {
			int clicks = (int)data / 120;
			unsigned int b = clicks > 0 ? 4 : 5;
			for (int i = abs(clicks); i > 0; i--) { button(b, True); button(b, False); }
		}
		XSync(dpy, False);
	}
	pthread_mutex_unlock(&lock);
}

/* virtual-key codes and their keysyms, beside the ranges of letters, digits, F-keys and arrows */
static const struct { unsigned char vk; KeySym sym; } named[] = {
	{ 0x08, XK_BackSpace }, { 0x09, XK_Tab }, { 0x0D, XK_Return }, { 0xA0, XK_Shift_L }, { 0x10, XK_Shift_L },
	{ 0xA1, XK_Shift_R }, { 0xA2, XK_Control_L }, { 0x11, XK_Control_L }, { 0xA3, XK_Control_R },
	{ 0xA4, XK_Alt_L }, { 0x12, XK_Alt_L }, { 0xA5, XK_Alt_R }, { 0x14, XK_Caps_Lock }, { 0x1B, XK_Escape },
	{ 0x20, XK_space }, { 0x21, XK_Prior }, { 0x22, XK_Next }, { 0x23, XK_End }, { 0x24, XK_Home },
	{ 0x2D, XK_Insert }, { 0x2E, XK_Delete }, { 0xBA, XK_semicolon }, { 0xBB, XK_equal }, { 0xBC, XK_comma },
	{ 0xBD, XK_minus }, { 0xBE, XK_period }, { 0xBF, XK_slash }, { 0xC0, XK_grave }, { 0xDB, XK_bracketleft },
	{ 0xDC, XK_backslash }, { 0xDD, XK_bracketright }, { 0xDE, XK_apostrophe },
};

static KeySym keysym_of(unsigned char vk)
{
	if (vk >= 'A' && vk <= 'Z') return XK_a + (vk - 'A');
	if (vk >= '0' && vk <= '9') return XK_0 + (vk - '0');
	if (vk >= 0x70 && vk <= 0x87) return XK_F1 + (vk - 0x70);
	if (vk >= 0x25 && vk <= 0x28) return XK_Left + (vk - 0x25);
	for (unsigned int i = 0; i < sizeof named / sizeof named[0]; i++)
		if (named[i].vk == vk) return named[i].sym;
	return NoSymbol;
}

/* the virtual-key code of a key (its unshifted keysym); 0 when it has none */
static unsigned char vk_of(KeySym sym)
{
	if (sym >= XK_a && sym <= XK_z) return 'A' + (sym - XK_a);
	if (sym >= XK_0 && sym <= XK_9) return '0' + (sym - XK_0);
	if (sym >= XK_F1 && sym <= XK_F24) return 0x70 + (sym - XK_F1);
	if (sym >= XK_Left && sym <= XK_Down) return 0x25 + (sym - XK_Left);
	if (sym >= XK_KP_0 && sym <= XK_KP_9) return 0x60 + (sym - XK_KP_0);
	for (unsigned int i = 0; i < sizeof named / sizeof named[0]; i++)
		if (named[i].sym == sym) return named[i].vk;
	return 0;
}

void keybd_event(unsigned char vk, unsigned char scan, unsigned int flags, uintptr_t extra)
{
	pthread_mutex_lock(&lock);
	if (display()) {
		KeySym sym = keysym_of(vk);
		KeyCode code = sym == NoSymbol ? 0 : XKeysymToKeycode(dpy, sym);
		if (code) {
			XTestFakeKeyEvent(dpy, code, (flags & 2) ? False : True, CurrentTime);
			XSync(dpy, False);
		}
	}
	pthread_mutex_unlock(&lock);
}

/*
 * Hotkeys: each registration is a passive grab of its key on the root window, made on a display
 * connection of their own (also with the CapsLock and NumLock masks), whose thread sends the
 * registering window WM_HOTKEY when the key goes down: an X ClientMessage of Mono's posted-message
 * type (_SWF_PostMessageAtom: hwnd, message, wParam = id, lParam = vk << 16 | modifiers). A key
 * that another client has grabbed, or a second registration of the same pair or key, fails.
 */
#define MAX_HOTKEYS 64
#define WM_HOTKEY 786
static struct { intptr_t hWnd; int id, mods, vk; KeyCode code; unsigned int xmods; } hotkeys[MAX_HOTKEYS];
static int hotkeyCount;
static Display *hotkeyDpy;
static int grabFailed;
static XErrorHandler otherHandler;
static const unsigned int lockMasks[] = { 0, LockMask, Mod2Mask, LockMask | Mod2Mask };

static int grab_error(Display *d, XErrorEvent *e)
{
	if (d == hotkeyDpy) { grabFailed = 1; return 0; }
	return otherHandler ? otherHandler(d, e) : 0;
}

static void grab(KeyCode code, unsigned int xmods, int on)
{
	Window root = DefaultRootWindow(hotkeyDpy);
	for (int i = 0; i < 4; i++)
		if (on) XGrabKey(hotkeyDpy, code, xmods | lockMasks[i], root, False, GrabModeAsync, GrabModeAsync);
		else XUngrabKey(hotkeyDpy, code, xmods | lockMasks[i], root);
}

static void *hotkey_loop(void *unused)
{
	Atom post = XInternAtom(hotkeyDpy, "_SWF_PostMessageAtom", False);
	for (;;) {
		struct pollfd p = { ConnectionNumber(hotkeyDpy), POLLIN, 0 };
		poll(&p, 1, 200);
		pthread_mutex_lock(&lock);
		while (XPending(hotkeyDpy)) {
			XEvent ev;
			XNextEvent(hotkeyDpy, &ev);
			if (ev.type != KeyPress) continue;
			for (int i = 0; i < hotkeyCount; i++) {
				if (hotkeys[i].code != ev.xkey.keycode || hotkeys[i].xmods != (ev.xkey.state & ~(LockMask | Mod2Mask))) continue;
				XEvent m;
				memset(&m, 0, sizeof m);
				m.xclient.type = ClientMessage;
				m.xclient.window = (Window)hotkeys[i].hWnd;
				m.xclient.message_type = post;
				m.xclient.format = 32;
				m.xclient.data.l[0] = hotkeys[i].hWnd;
				m.xclient.data.l[1] = WM_HOTKEY;
				m.xclient.data.l[2] = hotkeys[i].id;
				m.xclient.data.l[3] = ((long)hotkeys[i].vk << 16) | hotkeys[i].mods;
				XSendEvent(hotkeyDpy, (Window)hotkeys[i].hWnd, False, NoEventMask, &m);
				XFlush(hotkeyDpy);
			}
		}
		pthread_mutex_unlock(&lock);
	}
	return NULL;
}

int RegisterHotKey(intptr_t hWnd, int id, int modifiers, int vk)
{
	int ok = 0;
	pthread_t thread;
	pthread_mutex_lock(&lock);
	if (!hotkeyDpy) {
		XInitThreads();
		if (!(hotkeyDpy = XOpenDisplay(NULL))) goto done;
		pthread_create(&thread, NULL, hotkey_loop, NULL);
		pthread_detach(thread);
	}
	for (int i = 0; i < hotkeyCount; i++)
		if ((hotkeys[i].hWnd == hWnd && hotkeys[i].id == id) || (hotkeys[i].mods == modifiers && hotkeys[i].vk == vk))
			goto done;
	KeySym sym = keysym_of((unsigned char)vk);
	KeyCode code = sym == NoSymbol ? 0 : XKeysymToKeycode(hotkeyDpy, sym);
	unsigned int xmods = ((modifiers & 1) ? Mod1Mask : 0) | ((modifiers & 2) ? ControlMask : 0)
			     | ((modifiers & 4) ? ShiftMask : 0) | ((modifiers & 8) ? Mod4Mask : 0);
	if (!code || hotkeyCount >= MAX_HOTKEYS) goto done;
	grabFailed = 0;
	otherHandler = XSetErrorHandler(grab_error);
	grab(code, xmods, 1);
	XSync(hotkeyDpy, False);
	XSetErrorHandler(otherHandler);
	if (grabFailed) {
		grab(code, xmods, 0);
		XSync(hotkeyDpy, False);
		goto done;
	}
	hotkeys[hotkeyCount].hWnd = hWnd; hotkeys[hotkeyCount].id = id;
	hotkeys[hotkeyCount].mods = modifiers; hotkeys[hotkeyCount].vk = vk;
	hotkeys[hotkeyCount].code = code; hotkeys[hotkeyCount].xmods = xmods;
	hotkeyCount++;
	ok = 1;
done:
	pthread_mutex_unlock(&lock);
	return ok;
}

int UnregisterHotKey(intptr_t hWnd, int id)
{
	int ok = 0;
	pthread_mutex_lock(&lock);
	for (int i = 0; i < hotkeyCount; i++)
		if (hotkeys[i].hWnd == hWnd && hotkeys[i].id == id) {
			grab(hotkeys[i].code, hotkeys[i].xmods, 0);
			XSync(hotkeyDpy, False);
			hotkeys[i] = hotkeys[--hotkeyCount];
			ok = 1;
			break;
		}
	pthread_mutex_unlock(&lock);
	return ok;
}

/*
 * The low-level keyboard hook (WH_KEYBOARD_LL, one at a time): the RECORD extension reports every
 * key that goes down on this display, and the hook procedure gets it, one key after the other, with
 * wParam WM_KEYDOWN and a KBDLLHOOKSTRUCT whose first field is the virtual-key code.
 */
typedef intptr_t (*HookProc)(int nCode, intptr_t wParam, intptr_t lParam);
typedef struct { uint32_t vkCode, scanCode, flags, time; uintptr_t dwExtraInfo; } KBDLLHOOKSTRUCT;
static HookProc hookProc;
static Display *recordControl;
static XRecordContext recordContext;

/* calls the hook procedure; on a thread that ends with the call, so the runtime does not keep it */
static void *call_hook(void *k)
{
	hookProc(0, 0x100, (intptr_t)k);
	return NULL;
}

static void record_key(XPointer unused, XRecordInterceptData *d)
{
	pthread_t thread;
	if (d->category == XRecordFromServer && (d->data[0] & 0x7F) == KeyPress) {
		KBDLLHOOKSTRUCT k = { vk_of(XkbKeycodeToKeysym(recordControl, d->data[1], 0, 0)), d->data[1], 0, (uint32_t)d->server_time, 0 };
		if (!pthread_create(&thread, NULL, call_hook, &k)) pthread_join(thread, NULL);
	}
	XRecordFreeData(d);
}

static void *record_loop(void *data)
{
	XRecordEnableContext((Display *)data, recordContext, record_key, NULL);
	return NULL;
}

intptr_t SetWindowsHookEx(int idHook, HookProc proc, intptr_t hMod, unsigned int threadId)
{
	intptr_t hook = 0;
	pthread_t thread;
	Display *data;
	pthread_mutex_lock(&lock);
	if (idHook == 13 && !hookProc && display() && (recordControl = XOpenDisplay(NULL)) && (data = XOpenDisplay(NULL))) {
		XRecordClientSpec clients = XRecordAllClients;
		XRecordRange *range = XRecordAllocRange();
		range->device_events.first = KeyPress;
		range->device_events.last = KeyPress;
		recordContext = XRecordCreateContext(recordControl, 0, &clients, 1, &range, 1);
		XFree(range);
		XSync(recordControl, False);
		if (recordContext) {
			hookProc = proc;
			pthread_create(&thread, NULL, record_loop, data);
			pthread_detach(thread);
			hook = (intptr_t)recordContext;
		}
	}
	pthread_mutex_unlock(&lock);
	return hook;
}

intptr_t CallNextHookEx(intptr_t hhk, int nCode, intptr_t wParam, intptr_t lParam)
{
	return 0;
}

/* kernel32.dll: a module handle that is not null; the clock is left alone */
intptr_t GetModuleHandle(const char *name)
{
	return 1;
}

typedef struct { uint16_t wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds; } SYSTEMTIME;

int SetLocalTime(const SYSTEMTIME *t)
{
	printf("SetLocalTime %04d-%02d-%02d %02d:%02d:%02d.%03d\n", t->wYear, t->wMonth, t->wDay, t->wHour, t->wMinute, t->wSecond, t->wMilliseconds);
	fflush(stdout);
	return 1;
}
