/*
 * Stand-in for the token's native PKCS#11 module.
 *
 * The managed library looks the module's entry up under the name "-667040019"
 * and reads a function table (natural alignment) whose CK_ULONG is 32 bits
 * wide.  Each entry the program reaches hands on to SoftHSM
 * (/usr/lib/softhsm/libsofthsm2.so, configured by SOFTHSM2_CONF), converting
 * widths both ways.  The other entries stay NULL.
 *
 * Token removal: while the file named by TOKEN_REMOVED_FILE exists, the token's
 * slot reports no token and C_WaitForSlotEvent reports the change; the other
 * slots answer from SoftHSM.
 */
#define _POSIX_C_SOURCE 200809L
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>
#include <p11-kit/pkcs11.h>

#define SOFTHSM_PATH "/usr/lib/softhsm/libsofthsm2.so"

typedef uint32_t U32;               /* CK_ULONG as the caller sees it */

/* Structures on the caller's side. */
typedef struct { uint8_t major, minor; } Ver32;
typedef struct {
    Ver32 cryptokiVersion; char manufacturerID[32]; U32 flags;
    char libraryDescription[32]; Ver32 libraryVersion;
} Info32;
typedef struct {
    char slotDescription[64]; char manufacturerID[32]; U32 flags;
    Ver32 hardwareVersion, firmwareVersion;
} SlotInfo32;
typedef struct {
    char label[32], manufacturerID[32], model[16], serialNumber[16];
    U32 flags, maxSessionCount, sessionCount, maxRwSessionCount, rwSessionCount,
        maxPinLen, minPinLen, totalPublicMemory, freePublicMemory,
        totalPrivateMemory, freePrivateMemory;
    Ver32 hardwareVersion, firmwareVersion;
    char utcTime[16];
} TokenInfo32;
typedef struct { U32 slotID, state, flags, ulDeviceError; } SessionInfo32;
typedef struct { U32 ulMinKeySize, ulMaxKeySize, flags; } MechInfo32;
typedef struct { U32 type; void *pValue; U32 ulValueLen; } Attr32;
typedef struct {
    void *CreateMutex, *DestroyMutex, *LockMutex, *UnlockMutex;
    U32 flags; void *pReserved;
} InitArgs32;

static CK_FUNCTION_LIST_PTR hsm;    /* SoftHSM's table, loaded once */
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t finalised = PTHREAD_COND_INITIALIZER;   /* signalled by C_Finalize */
static int initialised;             /* guarded by lock */
static unsigned generation;         /* bumped by C_Initialize and C_Finalize */
static int last_present;            /* token presence last reported */
static U32 token_slot;              /* first slot SoftHSM lists with a token */

#define NEED_HSM if (!hsm) return CKR_CRYPTOKI_NOT_INITIALIZED

static int token_absent(U32 slot)
{
    const char *f = getenv("TOKEN_REMOVED_FILE");
    return slot == token_slot && f && access(f, F_OK) == 0;
}

static void ver(Ver32 *d, CK_VERSION s) { d->major = s.major; d->minor = s.minor; }

static void narrow(U32 *d, const CK_ULONG *s, CK_ULONG n)
{
    for (CK_ULONG i = 0; i < n; i++)
        d[i] = (U32)s[i];
}

/* Attributes whose value is a CK_ULONG: 4 bytes for the caller, 8 here. */
static int ulong_attr(U32 t)
{
    switch (t) {
    case CKA_CLASS: case CKA_CERTIFICATE_TYPE: case CKA_KEY_TYPE:
    case CKA_MODULUS_BITS: case CKA_VALUE_LEN: case CKA_CERTIFICATE_CATEGORY:
    case CKA_JAVA_MIDP_SECURITY_DOMAIN: case CKA_NAME_HASH_ALGORITHM:
    case CKA_KEY_GEN_MECHANISM: case CKA_MECHANISM_TYPE: case CKA_HW_FEATURE_TYPE:
    case CKA_PRIME_BITS: case CKA_SUB_PRIME_BITS:
        return 1;
    }
    return 0;
}

/* Native copy of a caller template; CK_ULONG values are widened into v. */
typedef struct { CK_ATTRIBUTE *t; CK_ULONG *v; } Tmpl;

static int tmpl_make(Tmpl *m, const Attr32 *a, U32 n)
{
    m->t = calloc(n + 1, sizeof *m->t);
    m->v = calloc(n + 1, sizeof *m->v);
    if (!m->t || !m->v) {
        free(m->t); free(m->v);
        return 0;
    }
    for (U32 i = 0; i < n; i++) {
        m->t[i].type = a[i].type;
        m->t[i].pValue = a[i].pValue;
        m->t[i].ulValueLen = a[i].ulValueLen;
        if (ulong_attr(a[i].type) && a[i].pValue && a[i].ulValueLen >= 4) {
            U32 x;
            memcpy(&x, a[i].pValue, 4);
            m->v[i] = x;
            m->t[i].pValue = &m->v[i];
            m->t[i].ulValueLen = sizeof(CK_ULONG);
        }
    }
    return 1;
}

static void tmpl_free(Tmpl *m) { free(m->t); free(m->v); }

static int load_softhsm(void)
{
    void *h = dlopen(SOFTHSM_PATH, RTLD_NOW | RTLD_LOCAL);
    CK_C_GetFunctionList get = h ? (CK_C_GetFunctionList)dlsym(h, "C_GetFunctionList") : NULL;
    return get && get(&hsm) == CKR_OK && hsm;
}

static U32 W_Initialize(InitArgs32 *a)
{
    CK_C_INITIALIZE_ARGS n = {0};
    if (!hsm && !load_softhsm())
        return CKR_GENERAL_ERROR;
    if (a) {                        /* the program hands over no mutex callbacks */
        n.flags = a->flags;
        n.pReserved = a->pReserved;
    }
    CK_RV rv = hsm->C_Initialize(a ? &n : NULL);
    if (rv != CKR_OK)
        return (U32)rv;

    CK_SLOT_ID slots[64];
    CK_ULONG count = 64;
    pthread_mutex_lock(&lock);
    token_slot = 0;
    if (hsm->C_GetSlotList(CK_TRUE, slots, &count) == CKR_OK && count > 0)
        token_slot = (U32)slots[0];
    last_present = !token_absent(token_slot);
    initialised = 1;
    generation++;
    pthread_mutex_unlock(&lock);
    return CKR_OK;
}

static U32 W_Finalize(void *reserved)
{
    NEED_HSM;
    CK_RV rv = hsm->C_Finalize(reserved);
    if (rv == CKR_OK) {
        pthread_mutex_lock(&lock);
        initialised = 0;
        generation++;
        pthread_cond_broadcast(&finalised);
        pthread_mutex_unlock(&lock);
    }
    return (U32)rv;
}

static U32 W_GetInfo(Info32 *p)
{
    CK_INFO n;
    NEED_HSM;
    CK_RV rv = hsm->C_GetInfo(p ? &n : NULL);
    if (rv == CKR_OK) {
        ver(&p->cryptokiVersion, n.cryptokiVersion);
        memcpy(p->manufacturerID, n.manufacturerID, 32);
        p->flags = (U32)n.flags;
        memcpy(p->libraryDescription, n.libraryDescription, 32);
        ver(&p->libraryVersion, n.libraryVersion);
    }
    return (U32)rv;
}

static U32 W_GetSlotList(int tokenPresent, U32 *list, U32 *pCount)
{
    NEED_HSM;
    if (!pCount)
        return CKR_ARGUMENTS_BAD;
    CK_ULONG n = *pCount;
    CK_SLOT_ID *s = list ? calloc(n + 1, sizeof *s) : NULL;
    if (list && !s)
        return CKR_HOST_MEMORY;
    CK_RV rv = hsm->C_GetSlotList(tokenPresent ? CK_TRUE : CK_FALSE, s, &n);
    if (rv == CKR_OK && list)
        narrow(list, s, n);
    *pCount = (U32)n;
    free(s);
    return (U32)rv;
}

static U32 W_GetSlotInfo(U32 slot, SlotInfo32 *p)
{
    CK_SLOT_INFO n;
    NEED_HSM;
    CK_RV rv = hsm->C_GetSlotInfo(slot, p ? &n : NULL);
    if (rv == CKR_OK) {
        memcpy(p->slotDescription, n.slotDescription, 64);
        memcpy(p->manufacturerID, n.manufacturerID, 32);
        p->flags = (U32)n.flags;
        if (token_absent(slot))
            p->flags &= ~(U32)CKF_TOKEN_PRESENT;
        ver(&p->hardwareVersion, n.hardwareVersion);
        ver(&p->firmwareVersion, n.firmwareVersion);
    }
    return (U32)rv;
}

static U32 W_GetTokenInfo(U32 slot, TokenInfo32 *p)
{
    CK_TOKEN_INFO n;
    NEED_HSM;
    if (token_absent(slot))
        return CKR_TOKEN_NOT_PRESENT;
    CK_RV rv = hsm->C_GetTokenInfo(slot, p ? &n : NULL);
    if (rv == CKR_OK) {
        memcpy(p->label, n.label, 32);
        memcpy(p->manufacturerID, n.manufacturerID, 32);
        memcpy(p->model, n.model, 16);
        memcpy(p->serialNumber, n.serialNumber, 16);
        p->flags = (U32)n.flags;
        p->maxSessionCount = (U32)n.ulMaxSessionCount;
        p->sessionCount = (U32)n.ulSessionCount;
        p->maxRwSessionCount = (U32)n.ulMaxRwSessionCount;
        p->rwSessionCount = (U32)n.ulRwSessionCount;
        p->maxPinLen = (U32)n.ulMaxPinLen;
        p->minPinLen = (U32)n.ulMinPinLen;
        p->totalPublicMemory = (U32)n.ulTotalPublicMemory;
        p->freePublicMemory = (U32)n.ulFreePublicMemory;
        p->totalPrivateMemory = (U32)n.ulTotalPrivateMemory;
        p->freePrivateMemory = (U32)n.ulFreePrivateMemory;
        ver(&p->hardwareVersion, n.hardwareVersion);
        ver(&p->firmwareVersion, n.firmwareVersion);
        memcpy(p->utcTime, n.utcTime, 16);
    }
    return (U32)rv;
}

static U32 W_GetMechanismList(U32 slot, U32 *list, U32 *pCount)
{
    NEED_HSM;
    if (!pCount)
        return CKR_ARGUMENTS_BAD;
    CK_ULONG n = *pCount;
    CK_MECHANISM_TYPE *m = list ? calloc(n + 1, sizeof *m) : NULL;
    if (list && !m)
        return CKR_HOST_MEMORY;
    CK_RV rv = hsm->C_GetMechanismList(slot, m, &n);
    if (rv == CKR_OK && list)
        narrow(list, m, n);
    *pCount = (U32)n;
    free(m);
    return (U32)rv;
}

static U32 W_GetMechanismInfo(U32 slot, U32 type, MechInfo32 *p)
{
    CK_MECHANISM_INFO n;
    NEED_HSM;
    CK_RV rv = hsm->C_GetMechanismInfo(slot, type, p ? &n : NULL);
    if (rv == CKR_OK) {
        p->ulMinKeySize = (U32)n.ulMinKeySize;
        p->ulMaxKeySize = (U32)n.ulMaxKeySize;
        p->flags = (U32)n.flags;
    }
    return (U32)rv;
}

static U32 W_InitPIN(U32 s, unsigned char *pin, U32 len)
{
    NEED_HSM;
    return (U32)hsm->C_InitPIN(s, pin, len);
}

static U32 W_SetPIN(U32 s, unsigned char *oldPin, U32 oldLen, unsigned char *newPin, U32 newLen)
{
    NEED_HSM;
    return (U32)hsm->C_SetPIN(s, oldPin, oldLen, newPin, newLen);
}

static U32 W_OpenSession(U32 slot, U32 flags, void *app, void *notify, U32 *ph)
{
    CK_SESSION_HANDLE h = 0;
    (void)notify;                   /* the caller's callback is not handed on */
    NEED_HSM;
    if (token_absent(slot))
        return CKR_TOKEN_NOT_PRESENT;
    CK_RV rv = hsm->C_OpenSession(slot, flags, app, NULL, ph ? &h : NULL);
    if (rv == CKR_OK)
        *ph = (U32)h;
    return (U32)rv;
}

static U32 W_CloseSession(U32 s)
{
    NEED_HSM;
    return (U32)hsm->C_CloseSession(s);
}

static U32 W_GetSessionInfo(U32 s, SessionInfo32 *p)
{
    CK_SESSION_INFO n;
    NEED_HSM;
    CK_RV rv = hsm->C_GetSessionInfo(s, p ? &n : NULL);
    if (rv == CKR_OK) {
        p->slotID = (U32)n.slotID;
        p->state = (U32)n.state;
        p->flags = (U32)n.flags;
        p->ulDeviceError = (U32)n.ulDeviceError;
    }
    return (U32)rv;
}

static U32 W_Login(U32 s, U32 userType, unsigned char *pin, U32 len)
{
    NEED_HSM;
    return (U32)hsm->C_Login(s, userType, pin, len);
}

static U32 W_Logout(U32 s)
{
    NEED_HSM;
    return (U32)hsm->C_Logout(s);
}

static U32 W_CreateObject(U32 s, Attr32 *a, U32 n, U32 *ph)
{
    CK_OBJECT_HANDLE h = 0;
    Tmpl m;
    NEED_HSM;
    if (!tmpl_make(&m, a, n))
        return CKR_HOST_MEMORY;
    CK_RV rv = hsm->C_CreateObject(s, a ? m.t : NULL, n, ph ? &h : NULL);
    tmpl_free(&m);
    if (rv == CKR_OK)
        *ph = (U32)h;
    return (U32)rv;
}

static U32 W_DestroyObject(U32 s, U32 obj)
{
    NEED_HSM;
    return (U32)hsm->C_DestroyObject(s, obj);
}

static U32 W_GetAttributeValue(U32 s, U32 obj, Attr32 *a, U32 n)
{
    Tmpl m;
    NEED_HSM;
    if (!a)
        return CKR_ARGUMENTS_BAD;
    if (!tmpl_make(&m, a, n))
        return CKR_HOST_MEMORY;
    CK_RV rv = hsm->C_GetAttributeValue(s, obj, m.t, n);
    for (U32 i = 0; i < n; i++) {
        CK_ATTRIBUTE *t = &m.t[i];
        U32 len = (U32)t->ulValueLen;      /* CK_UNAVAILABLE_INFORMATION -> 0xFFFFFFFF */
        if (ulong_attr(a[i].type) && t->ulValueLen == sizeof(CK_ULONG)) {
            len = 4;
            if (t->pValue == &m.v[i]) {
                U32 x = (U32)m.v[i];
                memcpy(a[i].pValue, &x, 4);
            }
        }
        a[i].ulValueLen = len;
    }
    tmpl_free(&m);
    return (U32)rv;
}

static U32 W_FindObjectsInit(U32 s, Attr32 *a, U32 n)
{
    Tmpl m;
    NEED_HSM;
    if (!tmpl_make(&m, a, n))
        return CKR_HOST_MEMORY;
    CK_RV rv = hsm->C_FindObjectsInit(s, a ? m.t : NULL, n);
    tmpl_free(&m);
    return (U32)rv;
}

static U32 W_FindObjects(U32 s, U32 *list, U32 max, U32 *pCount)
{
    CK_ULONG n = 0;
    NEED_HSM;
    CK_OBJECT_HANDLE *h = calloc((CK_ULONG)max + 1, sizeof *h);
    if (!h)
        return CKR_HOST_MEMORY;
    CK_RV rv = hsm->C_FindObjects(s, list ? h : NULL, max, pCount ? &n : NULL);
    if (rv == CKR_OK) {
        narrow(list, h, n);
        *pCount = (U32)n;
    }
    free(h);
    return (U32)rv;
}

static U32 W_FindObjectsFinal(U32 s)
{
    NEED_HSM;
    return (U32)hsm->C_FindObjectsFinal(s);
}

/* Waits on the removal file only; SoftHSM is not called while waiting.
 * C_Finalize wakes the wait at once; the file is polled every 100 ms. */
static U32 W_WaitForSlotEvent(U32 flags, U32 *pSlot, void *reserved)
{
    (void)reserved;
    pthread_mutex_lock(&lock);
    unsigned gen = generation;
    U32 rv = CKR_NO_EVENT;
    while (initialised && generation == gen) {
        int present = !token_absent(token_slot);
        if (present != last_present) {
            last_present = present;
            if (pSlot)
                *pSlot = token_slot;
            rv = CKR_OK;
            break;
        }
        if (flags & CKF_DONT_BLOCK)
            break;
        struct timespec t;
        clock_gettime(CLOCK_REALTIME, &t);
        t.tv_nsec += 100000000;
        if (t.tv_nsec >= 1000000000) {
            t.tv_sec++;
            t.tv_nsec -= 1000000000;
        }
        pthread_cond_timedwait(&finalised, &lock, &t);
    }
    if (!initialised || generation != gen)
        rv = CKR_CRYPTOKI_NOT_INITIALIZED;
    pthread_mutex_unlock(&lock);
    return rv;
}

/* The table, entries in PKCS#11 v2.x order. */
enum {
    I_Initialize, I_Finalize, I_GetInfo, I_GetFunctionList, I_GetSlotList,
    I_GetSlotInfo, I_GetTokenInfo, I_GetMechanismList, I_GetMechanismInfo,
    I_InitToken, I_InitPIN, I_SetPIN, I_OpenSession, I_CloseSession,
    I_CloseAllSessions, I_GetSessionInfo, I_GetOperationState,
    I_SetOperationState, I_Login, I_Logout, I_CreateObject, I_CopyObject,
    I_DestroyObject, I_GetObjectSize, I_GetAttributeValue, I_SetAttributeValue,
    I_FindObjectsInit, I_FindObjects, I_FindObjectsFinal, I_EncryptInit,
    I_Encrypt, I_EncryptUpdate, I_EncryptFinal, I_DecryptInit, I_Decrypt,
    I_DecryptUpdate, I_DecryptFinal, I_DigestInit, I_Digest, I_DigestUpdate,
    I_DigestKey, I_DigestFinal, I_SignInit, I_Sign, I_SignUpdate, I_SignFinal,
    I_SignRecoverInit, I_SignRecover, I_VerifyInit, I_Verify, I_VerifyUpdate,
    I_VerifyFinal, I_VerifyRecoverInit, I_VerifyRecover, I_DigestEncryptUpdate,
    I_DecryptDigestUpdate, I_SignEncryptUpdate, I_DecryptVerifyUpdate,
    I_GenerateKey, I_GenerateKeyPair, I_WrapKey, I_UnwrapKey, I_DeriveKey,
    I_SeedRandom, I_GenerateRandom, I_GetFunctionStatus, I_CancelFunction,
    I_WaitForSlotEvent, I_COUNT
};

/* The symbol name is quoted: the assembler takes no bare name starting with "-". */
__attribute__((visibility("default")))
int get_function_list(void **pp) __asm__("\"-667040019\"");

static struct { unsigned char major, minor; void *f[I_COUNT]; } table = {
    2, 20, {
        [I_Initialize] = (void *)W_Initialize,
        [I_Finalize] = (void *)W_Finalize,
        [I_GetInfo] = (void *)W_GetInfo,
        [I_GetFunctionList] = (void *)get_function_list,
        [I_GetSlotList] = (void *)W_GetSlotList,
        [I_GetSlotInfo] = (void *)W_GetSlotInfo,
        [I_GetTokenInfo] = (void *)W_GetTokenInfo,
        [I_GetMechanismList] = (void *)W_GetMechanismList,
        [I_GetMechanismInfo] = (void *)W_GetMechanismInfo,
        [I_InitPIN] = (void *)W_InitPIN,
        [I_SetPIN] = (void *)W_SetPIN,
        [I_OpenSession] = (void *)W_OpenSession,
        [I_CloseSession] = (void *)W_CloseSession,
        [I_GetSessionInfo] = (void *)W_GetSessionInfo,
        [I_Login] = (void *)W_Login,
        [I_Logout] = (void *)W_Logout,
        [I_CreateObject] = (void *)W_CreateObject,
        [I_DestroyObject] = (void *)W_DestroyObject,
        [I_GetAttributeValue] = (void *)W_GetAttributeValue,
        [I_FindObjectsInit] = (void *)W_FindObjectsInit,
        [I_FindObjects] = (void *)W_FindObjects,
        [I_FindObjectsFinal] = (void *)W_FindObjectsFinal,
        [I_WaitForSlotEvent] = (void *)W_WaitForSlotEvent,
    }
};

/* Entry the library looks up by name; also C_GetFunctionList in the table. */
int get_function_list(void **pp)
{
    if (!pp)
        return CKR_ARGUMENTS_BAD;
    *pp = &table;
    return CKR_OK;
}
