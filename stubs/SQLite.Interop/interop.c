/* Stand-in for SQLite.Interop.dll, the native library of System.Data.SQLite 1.0.115.5
   (package Stub.System.Data.SQLite.Core.NetStandard): the functions the managed code imports
   that Debian's libsqlite3 lacks, written from the managed signatures (UnsafeNativeMethods).
   Strings come back as pointer + length in bytes. Encryption, Windows heap/directory calls and
   cursor/collation internals of the original are not available: they answer an error or nothing. */
#include <sqlite3.h>
#include <stddef.h>
#include <string.h>

static const void *len8(const void *s, int *len) { *len = s ? (int)strlen(s) : 0; return s; }
static const void *len16(const void *s, int *len)
{
    const unsigned short *p = s; int n = 0;
    if (p) while (p[n]) n++;
    *len = n * 2;
    return s;
}

#define TEXT8(f, g) const void *f(sqlite3_stmt *s, int i, int *len) { return len8(g(s, i), len); }
#define TEXT16(f, g) const void *f(sqlite3_stmt *s, int i, int *len) { return len16(g(s, i), len); }
TEXT8(sqlite3_bind_parameter_name_interop, sqlite3_bind_parameter_name)
TEXT8(sqlite3_column_name_interop, sqlite3_column_name)
TEXT16(sqlite3_column_name16_interop, sqlite3_column_name16)
TEXT8(sqlite3_column_decltype_interop, sqlite3_column_decltype)
TEXT16(sqlite3_column_decltype16_interop, sqlite3_column_decltype16)
TEXT8(sqlite3_column_database_name_interop, sqlite3_column_database_name)
TEXT16(sqlite3_column_database_name16_interop, sqlite3_column_database_name16)
TEXT8(sqlite3_column_table_name_interop, sqlite3_column_table_name)
TEXT16(sqlite3_column_table_name16_interop, sqlite3_column_table_name16)
TEXT8(sqlite3_column_origin_name_interop, sqlite3_column_origin_name)
TEXT16(sqlite3_column_origin_name16_interop, sqlite3_column_origin_name16)

const void *sqlite3_column_text_interop(sqlite3_stmt *s, int i, int *len)
{ const void *p = sqlite3_column_text(s, i); *len = sqlite3_column_bytes(s, i); return p; }
const void *sqlite3_column_text16_interop(sqlite3_stmt *s, int i, int *len)
{ const void *p = sqlite3_column_text16(s, i); *len = sqlite3_column_bytes16(s, i); return p; }
const void *sqlite3_value_text_interop(sqlite3_value *v, int *len)
{ const void *p = sqlite3_value_text(v); *len = sqlite3_value_bytes(v); return p; }
const void *sqlite3_value_text16_interop(sqlite3_value *v, int *len)
{ const void *p = sqlite3_value_text16(v); *len = sqlite3_value_bytes16(v); return p; }
const void *sqlite3_errmsg_interop(sqlite3 *db, int *len) { return len8(sqlite3_errmsg(db), len); }

/* last_rows_affected(): rows changed by the last INSERT/UPDATE/DELETE (the EF6 provider's SQL asks for it). */
static void last_rows_affected(sqlite3_context *c, int n, sqlite3_value **v)
{ sqlite3_result_int(c, sqlite3_changes(sqlite3_context_db_handle(c))); }

/* charindex(part, text): 1-based character position of part in text, 0 if absent (the EF6 provider's
   SQL for string Contains and IndexOf calls it). */
static void charindex(sqlite3_context *c, int n, sqlite3_value **v)
{
    const char *part = (const char *)sqlite3_value_text(v[0]), *text = (const char *)sqlite3_value_text(v[1]), *hit;
    int pos = 1;
    if (!part || !text) return;
    if (!(hit = strstr(text, part))) pos = 0;
    else for (; text < hit; text++) pos += (*text & 0xC0) != 0x80;
    sqlite3_result_int(c, pos);
}

/* ext: 1 = extension functions wanted, 2 = no core functions (nothing to leave out here). */
int sqlite3_open_interop(const char *name, const char *vfs, int flags, int ext, sqlite3 **db)
{
    int rc = sqlite3_open_v2(name, db, flags, vfs);
    if (rc == SQLITE_OK && (ext & 1))
        rc = sqlite3_create_function(*db, "last_rows_affected", 0, SQLITE_UTF8, 0, last_rows_affected, 0, 0);
    if (rc == SQLITE_OK && (ext & 1))
        rc = sqlite3_create_function(*db, "charindex", 2, SQLITE_UTF8 | SQLITE_DETERMINISTIC, 0, charindex, 0, 0);
    return rc;
}
int sqlite3_open16_interop(const char *name, const char *vfs, int flags, int ext, sqlite3 **db)
{
    int rc = sqlite3_open_interop(name, vfs, flags, ext, db);
    return rc == SQLITE_OK ? sqlite3_exec(*db, "PRAGMA encoding = 'UTF-16'", 0, 0, 0) : rc;
}

int sqlite3_close_interop(sqlite3 *db) { return sqlite3_close_v2(db); }
int sqlite3_finalize_interop(sqlite3_stmt *s) { return sqlite3_finalize(s); }
int sqlite3_reset_interop(sqlite3_stmt *s) { return sqlite3_reset(s); }
int sqlite3_backup_finish_interop(sqlite3_backup *b) { return sqlite3_backup_finish(b); }
int sqlite3_blob_close_interop(sqlite3_blob *b) { return sqlite3_blob_close(b); }
int sqlite3_changes_interop(sqlite3 *db) { return sqlite3_changes(db); }
int sqlite3_malloc_size_interop(void *p) { return (int)sqlite3_msize(p); }

int sqlite3_prepare_interop(sqlite3 *db, const char *sql, int n, sqlite3_stmt **s, const char **tail, int *rest)
{
    int rc;
    *tail = 0;
    rc = sqlite3_prepare_v2(db, sql, n, s, tail);
    *rest = *tail ? n - (int)(*tail - sql) : 0;
    return rc;
}

int sqlite3_create_function_interop(sqlite3 *db, const char *name, int args, int type, void *user,
    void (*func)(sqlite3_context *, int, sqlite3_value **), void (*step)(sqlite3_context *, int, sqlite3_value **),
    void (*final)(sqlite3_context *), int needCollSeq)
{ return sqlite3_create_function(db, name, args, type, user, func, step, final); }

int sqlite3_table_column_metadata_interop(sqlite3 *db, const char *dbName, const char *table, const char *column,
    const char **type, const char **coll, int *notNull, int *pk, int *autoInc, int *typeLen, int *collLen)
{
    int rc = sqlite3_table_column_metadata(db, dbName, table, column, type, coll, notNull, pk, autoInc);
    len8(rc == SQLITE_OK ? *type : 0, typeLen);
    len8(rc == SQLITE_OK ? *coll : 0, collLen);
    return rc;
}

/* Collation of a function's context: not reachable through the public API. */
const char *sqlite3_context_collseq_interop(sqlite3_context *c, int *type, int *enc, int *len)
{ *type = *enc = *len = 0; return 0; }
int sqlite3_context_collcompare_interop(sqlite3_context *c, const void *a, int na, const void *b, int nb)
{ int r = memcmp(a, b, na < nb ? na : nb); return r ? r : na - nb; }

/* Virtual tables: the managed sqlite3_module is marshalled for the call only, so it is copied
   (its fields end at xRollbackTo) and freed by sqlite3_dispose_module. */
sqlite3_module *sqlite3_create_disposable_module(sqlite3 *db, const char *name, const sqlite3_module *m,
    void *data, void (*destroy)(void *))
{
    sqlite3_module *copy = sqlite3_malloc(sizeof *copy);
    if (!copy) return 0;
    memset(copy, 0, sizeof *copy);
    memcpy(copy, m, offsetof(sqlite3_module, xRollbackTo) + sizeof m->xRollbackTo);
    if (sqlite3_create_module_v2(db, name, copy, data, destroy) != SQLITE_OK) { sqlite3_free(copy); return 0; }
    return copy;
}
void sqlite3_dispose_module(void *m) { sqlite3_free(m); }

const char *interop_libversion(void) { return "1.0.115.5"; }
const char *interop_sourceid(void) { return "stand-in over the system libsqlite3"; }
const char *interop_compileoption_get(int n) { return 0; }
int interop_compileoption_used(const char *name) { return 0; }

/* Not available here: encryption, KeyInfo cursors, index column details, Windows-only calls. */
int sqlite3_key(sqlite3 *db, const void *key, int n) { return SQLITE_ERROR; }
int sqlite3_rekey(sqlite3 *db, const void *key, int n) { return SQLITE_ERROR; }
int sqlite3_table_cursor_interop(sqlite3_stmt *s, int db, int root) { return -1; }
int sqlite3_cursor_rowid_interop(sqlite3_stmt *s, int cursor, sqlite3_int64 *rowid) { return SQLITE_ERROR; }
int sqlite3_index_column_info_interop(sqlite3 *db, const char *catalog, const char *index, const char *column,
    int *order, int *onError, const char **coll, int *collLen) { return SQLITE_ERROR; }
int sqlite3_win32_reset_heap(void) { return SQLITE_ERROR; }
int sqlite3_win32_compact_heap(unsigned *largest) { return SQLITE_ERROR; }
int sqlite3_win32_set_directory(unsigned long type, void *value) { return SQLITE_ERROR; }
