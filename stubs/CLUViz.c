/* CLUViz.c: a stand-in for the native CLUViz engine (renderer and script interpreter), which these machines
   cannot have. It draws nothing. It keeps what the CVN_... calls of CLUViz.NET need: two engines (window and
   control), their views, whether a view has a script, and each view's variables. A script sets a variable
   with each statement "NAME = VALUE"; the input that a view receives is kept as variables too (MOUSE, DRAG,
   HOVER, KEY, MODIFIERS, ENABLED, SIZE), so that a caller reads it back with CVN_CtrlGetVarString. */
#include <ctype.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define MAX_VIEWS 64
#define MAX_VARS 64
#define MAX_NAME 64
#define MAX_VALUE 256

enum { WINDOW, CTRL };

typedef struct
{
    char sName[MAX_NAME];
    char sValue[MAX_VALUE];
} Variable;

typedef struct
{
    int iHandle; /* 0: the slot is free */
    int iEngine;
    int bLoaded;
    int iVarCount;
    Variable pxVars[MAX_VARS];
} ViewState;

static int s_pbRunning[2];
static int s_iLastHandle;
static ViewState s_pxViews[MAX_VIEWS];

static ViewState *FindView(int iEngine, int iHandle)
{
    int i;
    for (i = 0; i < MAX_VIEWS && iHandle > 0; i++)
    {
        if (s_pxViews[i].iHandle == iHandle && s_pxViews[i].iEngine == iEngine) return &s_pxViews[i];
    }
    return NULL;
}

static int CreateView(int iEngine)
{
    ViewState *pView = NULL;
    int i;
    if (!s_pbRunning[iEngine]) return 0;
    for (i = 0; i < MAX_VIEWS && pView == NULL; i++)
    {
        if (s_pxViews[i].iHandle == 0) pView = &s_pxViews[i];
    }
    if (pView == NULL) return 0;
    memset(pView, 0, sizeof(*pView));
    pView->iEngine = iEngine;
    pView->iHandle = ++s_iLastHandle;
    return pView->iHandle;
}

static int DropViews(int iEngine)
{
    int i;
    for (i = 0; i < MAX_VIEWS; i++)
    {
        if (s_pxViews[i].iEngine == iEngine) s_pxViews[i].iHandle = 0;
    }
    return s_pbRunning[iEngine];
}

/* The variable sName of the view (case-insensitive), or NULL. */
static Variable *FindVar(ViewState *pView, const char *sName)
{
    int i;
    for (i = 0; pView != NULL && sName != NULL && i < pView->iVarCount; i++)
    {
        if (strcasecmp(pView->pxVars[i].sName, sName) == 0) return &pView->pxVars[i];
    }
    return NULL;
}

static void SetVar(ViewState *pView, const char *sName, const char *sValue)
{
    Variable *pVar = FindVar(pView, sName);
    if (pVar == NULL)
    {
        if (pView->iVarCount == MAX_VARS) return;
        pVar = &pView->pxVars[pView->iVarCount++];
    }
    snprintf(pVar->sName, MAX_NAME, "%s", sName);
    snprintf(pVar->sValue, MAX_VALUE, "%s", sValue);
}

/* Keeps the input that a control's view received as the variable sName. */
static void Keep(int iHandle, const char *sName, const char *sFormat, ...)
{
    ViewState *pView = FindView(CTRL, iHandle);
    char sValue[MAX_VALUE];
    va_list args;
    if (pView == NULL) return;
    va_start(args, sFormat);
    vsnprintf(sValue, sizeof(sValue), sFormat, args);
    va_end(args);
    SetVar(pView, sName, sValue);
}

static char *Trim(char *sText)
{
    char *sEnd;
    while (isspace((unsigned char)*sText)) sText++;
    sEnd = sText + strlen(sText);
    while (sEnd > sText && isspace((unsigned char)sEnd[-1])) *--sEnd = 0;
    return sText;
}

static int IsName(const char *sText)
{
    if (*sText == 0) return 0;
    for (; *sText; sText++)
    {
        if (!isalnum((unsigned char)*sText) && *sText != '_') return 0;
    }
    return 1;
}

/* Runs the statements of a script: comments cut off, split at ';', each "NAME = VALUE" sets NAME. */
static int RunScript(ViewState *pView, const char *sScript, int bResetEnv)
{
    char *sText, *sRead, *sWrite, *sStatement, *sEquals, *sName;
    if (pView == NULL || sScript == NULL) return 0;
    sText = strdup(sScript);
    for (sRead = sWrite = sText; *sRead;)
    {
        if (sRead[0] == '/' && sRead[1] == '/') sRead += strcspn(sRead, "\n");
        else *sWrite++ = *sRead++;
    }
    *sWrite = 0;
    if (bResetEnv) pView->iVarCount = 0;
    for (sStatement = strtok(sText, ";"); sStatement; sStatement = strtok(NULL, ";"))
    {
        sEquals = strchr(sStatement, '=');
        if (sEquals == NULL || sEquals[1] == '=') continue;
        *sEquals = 0;
        sName = Trim(sStatement);
        if (IsName(sName)) SetVar(pView, sName, Trim(sEquals + 1));
    }
    pView->bLoaded = 1;
    free(sText);
    return 1;
}

static int LoadFile(ViewState *pView, const char *sFilename)
{
    FILE *pFile = (pView && sFilename) ? fopen(sFilename, "rb") : NULL;
    char *sText;
    long lSize;
    int bOK;
    if (pFile == NULL) return 0;
    fseek(pFile, 0, SEEK_END);
    lSize = ftell(pFile);
    rewind(pFile);
    sText = malloc(lSize + 1);
    bOK = (sText != NULL && lSize >= 0 && fread(sText, 1, lSize, pFile) == (size_t)lSize);
    fclose(pFile);
    if (bOK)
    {
        sText[lSize] = 0;
        RunScript(pView, sText, 1);
    }
    free(sText);
    return bOK;
}

static int IsLoaded(int iEngine, int iHandle)
{
    ViewState *pView = FindView(iEngine, iHandle);
    return pView != NULL && pView->bLoaded;
}

static void Destroy(int iEngine, int iHandle)
{
    ViewState *pView = FindView(iEngine, iHandle);
    if (pView) pView->iHandle = 0;
}

/* The engine for standalone view windows (Engine, View). */
int CVN_IsCluVizRunning(int iWhich) { (void)iWhich; return s_pbRunning[WINDOW]; }
int CVN_InitParent(const char *sScriptPath, const char *sBinaryPath) { return s_pbRunning[WINDOW] = 1; }
void CVN_CleanupParent(void) { DropViews(WINDOW); s_pbRunning[WINDOW] = 0; }
int CVN_DestroyAllViews(void) { return DropViews(WINDOW); }
int CVN_Create(void) { return CreateView(WINDOW); }
int CVN_LoadScript(int iHandle, const char *sScriptFile, const char *sPass) { return LoadFile(FindView(WINDOW, iHandle), sScriptFile); }
int CVN_IsScriptLoaded(int iHandle) { return IsLoaded(WINDOW, iHandle); }
void CVN_Destroy(int iHandle) { Destroy(WINDOW, iHandle); }

/* The engine for views embedded in a form (EngineCtrl, ViewCtrl). */
int CVN_CtrlInitParent(const char *sScriptPath, const char *sBinaryPath) { return s_pbRunning[CTRL] = 1; }
void CVN_CtrlCleanupParent(void) { DropViews(CTRL); s_pbRunning[CTRL] = 0; }
int CVN_CtrlDestroyAllViews(void) { return DropViews(CTRL); }
int CVN_CtrlCreate(void *hWnd, int bCreateSharedRC, long long hSharedGLRC) { return CreateView(CTRL); }
int CVN_CtrlSetScript(int iHandle, const char *sScript, int bResetEnv, int bResetIntern) { return RunScript(FindView(CTRL, iHandle), sScript, bResetEnv); }
int CVN_CtrlLoadScript(int iHandle, const char *sFilename, const char *sPass) { return LoadFile(FindView(CTRL, iHandle), sFilename); }
int CVN_CtrlUpdate(int iHandle, int bWait) { return IsLoaded(CTRL, iHandle); }
void CVN_CtrlDestroy(int iHandle) { Destroy(CTRL, iHandle); }

int CVN_CtrlGetVarString(int iHandle, const char *sVarName, char *sValue, int iMaxLength)
{
    Variable *pVar = FindVar(FindView(CTRL, iHandle), sVarName);
    if (pVar == NULL) return 0;
    if (iMaxLength > 0) snprintf(sValue, iMaxLength, "%s", pVar->sValue);
    return 1;
}

void CVN_CtrlMouseEvent(int iHandle, int iButton, int iState, int iX, int iY) { Keep(iHandle, "MOUSE", "%d %d %d %d", iButton, iState, iX, iY); }
void CVN_CtrlMouseMoved(int iHandle, int iX, int iY) { Keep(iHandle, "DRAG", "%d %d", iX, iY); }
void CVN_CtrlMousePassive(int iHandle, int iX, int iY) { Keep(iHandle, "HOVER", "%d %d", iX, iY); }
void CVN_CtrlModifierKeys(int iHandle, int bShift, int bCtrl, int bAlt, int bNumLock, int bCapsLock, int bScrollLock)
{
    Keep(iHandle, "MODIFIERS", "%d %d %d %d %d %d", !!bShift, !!bCtrl, !!bAlt, !!bNumLock, !!bCapsLock, !!bScrollLock);
}
int CVN_CtrlKeyboardEvent(int iHandle, int iKey, int bKeyDown)
{
    Keep(iHandle, "KEY", "%d %d", iKey, !!bKeyDown);
    return FindView(CTRL, iHandle) != NULL;
}
void CVN_CtrlEnable(int iHandle, int bEnable) { Keep(iHandle, "ENABLED", "%d", !!bEnable); }
void CVN_CtrlSize(int iHandle, int iWidth, int iHeight) { Keep(iHandle, "SIZE", "%d %d", iWidth, iHeight); }
