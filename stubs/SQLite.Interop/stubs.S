/* Stand-in for SQLite.Interop.dll, the native library of System.Data.SQLite 1.0.115.5:
   one exported jump per entry of exports.list (b on aarch64, jmp via PLT on x86_64). */
#if defined(__aarch64__)
#define JUMP(t) b t
#elif defined(__x86_64__)
#define JUMP(t) jmp t@PLT
#else
#error "aarch64 or x86_64 only"
#endif
#define STUB(e, t) .globl e; .type e, %function; e: JUMP(t); .size e, .-e

        .text
#include "exports.list"
        .section .note.GNU-stack, "", %progbits
