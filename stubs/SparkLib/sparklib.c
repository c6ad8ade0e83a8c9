/*
 * Stand-in for the vendor's native SparkLib.dll, the SparkService behind it and the СПАРК-130-Ф register.
 * None of them can be had here. This library exports what SparkProvider calls (initialize, request), reads
 * the XML commands of src/SparkCommands and answers each with the XML that its *Result class reads, computed
 * from the register's state that the commands change. Printed documents go to standard output (the tape);
 * while SPARKLIB_NO_PAPER is set, printing answers KKTRC 500 (no paper) and leaves the document unprinted.
 */
#include <ctype.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

enum { NONE, CHEQUE, CORRECTION, NONFISCAL };                       /* the open document */
enum { OPEN_SHIFT = 1, CLOSE_SHIFT, X_REPORT, FISCAL_CHEQUE, FISCAL_CORRECTION }; /* archived documents */

typedef struct {
    int kind, check;
    unsigned fp;
    long long sum;
    time_t when;
    char *text;
} Doc;

typedef struct {
    int port;
    char cashier[256];
    int shift, shift_open;
    int round, line, cut, drawer_open;
    int doc, op, print, paid_stage, items;
    long long total;
    char text[16384];
    Doc *docs;
    int fd, selected, unprinted;                   /* FD counter, FD chosen by GetFDocFull, last print failed */
    unsigned inc_count, ref_count;
    long long inc_total, ref_total;
} Reg;

static Reg regs[64];
static int nregs;
static Reg *cur;
static char attrs[4096], elems[16384], answer[24576];

static void cat(char *dst, size_t size, const char *fmt, ...)
{
    size_t n = strlen(dst);
    va_list ap;
    va_start(ap, fmt);
    if (n < size) vsnprintf(dst + n, size - n, fmt, ap);
    va_end(ap);
}
#define ATTR(...) cat(attrs, sizeof attrs, __VA_ARGS__)
#define ELEM(...) cat(elems, sizeof elems, __VA_ARGS__)
#define LINE(...) (cat(r->text, sizeof r->text, __VA_ARGS__), cat(r->text, sizeof r->text, "\n"))

static void decode(const char *s, size_t n, char *buf, size_t size)
{
    static const char *names[] = { "&amp;", "&lt;", "&gt;", "&quot;", "&apos;" };
    static const char chars[] = "&<>\"'";
    size_t k = 0;
    for (size_t i = 0; i < n && k + 1 < size; i++) {
        int e = -1;
        for (int j = 0; j < 5 && s[i] == '&'; j++)
            if (!strncmp(s + i, names[j], strlen(names[j]))) e = j;
        if (e >= 0) { buf[k++] = chars[e]; i += strlen(names[e]) - 1; }
        else buf[k++] = s[i];
    }
    buf[k] = 0;
}

/* Text of the first element <name> (empty when missing); 1 when found. */
static int elem(const char *xml, const char *name, char *buf, size_t size)
{
    size_t n = strlen(name);
    buf[0] = 0;
    for (const char *p = strchr(xml, '<'); p; p = strchr(p + 1, '<')) {
        if (strncmp(p + 1, name, n) || !p[1 + n] || !strchr(" />", p[1 + n])) continue;
        const char *s = strchr(p, '>'), *e;
        if (!s) return 0;
        if (s[-1] == '/') { buf[0] = 0; return 1; }
        if (!(e = strchr(++s, '<'))) return 0;
        decode(s, e - s, buf, size);
        return 1;
    }
    return 0;
}

/* Value of the root's attribute name (empty when missing); 1 when found. */
static int attr(const char *xml, const char *name, char *buf, size_t size)
{
    const char *end = strchr(xml, '>');
    size_t n = strlen(name);
    buf[0] = 0;
    for (const char *p = xml; end && (p = strstr(p, name)) && p < end; p += n)
        if (p[-1] == ' ' && p[n] == '=' && p[n + 1] == '"') {
            const char *s = p + n + 2, *e = strchr(s, '"');
            if (!e) return 0;
            decode(s, e - s, buf, size);
            return 1;
        }
    return 0;
}

/* A number of an element (or of the root's attribute), times scale, rounded half away from zero. */
static long long num(const char *xml, const char *name, int is_attr, long long scale, long long def)
{
    char buf[64];
    if (!(is_attr ? attr(xml, name, buf, sizeof buf) : elem(xml, name, buf, sizeof buf)) || !buf[0]) return def;
    double v = strtod(buf, NULL) * scale;
    return (long long)(v < 0 ? v - 0.5 : v + 0.5);
}

static const char *money(long long kop)
{
    static char bufs[4][32];
    static int i;
    char *b = bufs[i++ % 4];
    snprintf(b, 32, "%s%lld.%02lld", kop < 0 ? "-" : "", llabs(kop) / 100, llabs(kop) % 100);
    return b;
}

static const char *stamp(time_t t, const char *fmt)
{
    static char bufs[2][32];
    static int i;
    char *b = bufs[i++ % 2];
    strftime(b, 32, fmt, localtime(&t));
    return b;
}

/* Prints a document on the tape; 0 when the printer has no paper. */
static int print_text(const char *text)
{
    if (getenv("SPARKLIB_NO_PAPER")) return 0;
    printf("---------- СПАРК-130-Ф ----------\n%s--------------------------------\n", text);
    fflush(stdout);
    return 1;
}

static void begin(Reg *r, int doc)
{
    r->doc = doc;
    r->items = 0;
    r->total = 0;
    r->paid_stage = 0;
    r->text[0] = 0;
}

/* Closes the open text as fiscal document FD, stores it and prints it when asked; returns KKTRC. */
static int fiscalize(Reg *r, int kind, int print, long long sum, int check)
{
    Doc *d;
    unsigned fp = 2166136261u;
    r->fd++;
    LINE("%s  ФД %d", stamp(time(NULL), "%d.%m.%Y %H:%M"), r->fd);
    for (const char *p = r->text; *p; p++) fp = (fp ^ (unsigned char)*p) * 16777619u;
    LINE("ФП %u", fp);
    r->docs = realloc(r->docs, r->fd * sizeof *r->docs);
    d = &r->docs[r->fd - 1];
    *d = (Doc){ kind, check, fp, sum, time(NULL), strdup(r->text) };
    r->doc = NONE;
    r->selected = 0;
    r->unprinted = 0;
    if (print && !print_text(d->text)) r->unprinted = 1;
    return r->unprinted ? 500 : 0;
}

static void fiscal_attrs(Reg *r)
{
    ATTR(" FD=\"%d\" FP=\"%u\"", r->fd, r->docs[r->fd - 1].fp);
}

static void cheque_answer(Doc *d, int fd)
{
    ATTR(" CHECK=\"%d\" FD=\"%d\" FP=\"%u\"", d->check, fd, d->fp);
    ELEM("<DateFD>%s</DateFD><TimeFD>%s</TimeFD><SumCk>%lld</SumCk>",
         stamp(d->when, "%d.%m.%Y"), stamp(d->when, "%H:%M"), d->sum);
}

/* The open cheque's total, rounded down as the check setting Round says (10, 50 kopecks, a rouble). */
static long long rounded_total(const Reg *r)
{
    long long unit = r->round == 1 ? 10 : r->round == 2 ? 50 : r->round == 3 ? 100 : 1;
    return r->total - r->total % unit;
}

/* Runs one command on register r; returns RC and sets *kktrc. */
static int run(Reg *r, const char *root, const char *xml, int *kktrc)
{
    char s[1024], t[1024];
#define IS(name) (!strcmp(root, name))
#define BUSY() do { if (r->doc != NONE) return 22; } while (0)
#define NEED_SHIFT() do { if (!r->shift_open) return 21; } while (0)
#define NEED_CASHIER() do { if (!r->cashier[0]) return 126; } while (0)

    if (IS("GetDT")) {
        ATTR(" DT=\"%s\"", stamp(time(NULL), "%Y-%m-%dT%H:%M:%S"));
    } else if (IS("GetShStat")) {
        ATTR(" SHIFT=\"%d\" State=\"%d\" COUNT=\"%u\"", r->shift, r->shift_open, r->inc_count + r->ref_count);
        if (num(xml, "Mod", 1, 1, 0) == 1)
            ELEM("<INCOME COUNT=\"%u\"><TOTAL GT=\"%lld\" /></INCOME><REFUND COUNT=\"%u\"><TOTAL GT=\"%lld\" /></REFUND>",
                 r->inc_count, r->inc_total, r->ref_count, r->ref_total);
    } else if (IS("GetDocStat")) {
        ATTR(" N=\"%d\"", r->fd);
        ELEM("<DType>%s</DType><DStat>%s</DStat>", r->doc == NONFISCAL ? "ND" : "FD",
             r->doc != NONE ? "Открыт" : "Закрыт");
    } else if (IS("RParam")) {
        elem(xml, "SEC", s, sizeof s);
        ATTR(" NAME=\"%s\"", s);
        if (!strcmp(s, "REG"))
            ELEM("<p1013>013%07d</p1013><p1037>00000%05d012345</p1037><p1018>7700000001</p1018>"
                 "<p1048>ООО \"Ресторан\"</p1048><p1009></p1009><p1187></p1187><p1046>ОФД</p1046>",
                 r->port, r->port);
        else if (!strcmp(s, "CHECK"))
            ELEM("<Line>%d</Line><CUT>%d</CUT><Round>%d</Round>", r->line, r->cut, r->round);
        else if (!strcmp(s, "PRINT"))
            ELEM("<PrintON>1</PrintON>");
    } else if (IS("OpenCdrw")) {
        r->drawer_open = 1;
    } else if (IS("CntrlCdrw")) {
        ATTR(" DRAWER=\"%d\"", r->drawer_open ? 0 : 1);
    } else if (IS("SetCashier")) {
        attr(xml, "p1021", r->cashier, sizeof r->cashier);
    } else if (IS("Setup")) {
        BUSY();
        r->round = (int)num(xml, "Round", 0, 1, r->round);
        r->line = (int)num(xml, "Line", 0, 1, r->line);
        r->cut = (int)num(xml, "CUT", 0, 1, r->cut);
    } else if (IS("OpenShift") || IS("CloseShift")) {
        int open = IS("OpenShift");
        if (open && r->shift_open) return 20;
        if (!open) NEED_SHIFT();
        BUSY();
        NEED_CASHIER();
        begin(r, NONE);
        if (open) {
            r->shift++;
            r->inc_count = r->ref_count = 0;
            r->inc_total = r->ref_total = 0;
        }
        r->shift_open = open;
        LINE("%s", open ? "ОТЧЕТ ОБ ОТКРЫТИИ СМЕНЫ" : "ОТЧЕТ О ЗАКРЫТИИ СМЕНЫ");
        LINE("Смена %d", r->shift);
        LINE("Кассир %s", r->cashier);
        if (!open)
            LINE("Чеков прихода %u на %s\nЧеков возврата прихода %u на %s",
                 r->inc_count, money(r->inc_total), r->ref_count, money(r->ref_total));
        *kktrc = fiscalize(r, open ? OPEN_SHIFT : CLOSE_SHIFT, num(xml, "Print", 1, 1, 1) != 0, 0, 0);
        ATTR(" Shift=\"%d\"", r->shift);
        fiscal_attrs(r);
    } else if (IS("CRep")) {
        int unsent = r->fd;
        BUSY();
        NEED_CASHIER();
        begin(r, NONE);
        LINE("ОТЧЕТ О ТЕКУЩЕМ СОСТОЯНИИ РАСЧЕТОВ");
        LINE("Смена %d %s", r->shift, r->shift_open ? "открыта" : "закрыта");
        LINE("Приход %s\nВозврат прихода %s", money(r->inc_total), money(r->ref_total));
        LINE("Непереданных ФД %d", unsent);
        *kktrc = fiscalize(r, X_REPORT, num(xml, "Print", 1, 1, 1) != 0, 0, 0);
        ATTR(" UnDoc=\"%d\" DateUnDoc=\"%s\" OFDSt=\"0\"", unsent,
             unsent ? stamp(r->docs[0].when, "%d.%m.%Y") : "");
        fiscal_attrs(r);
    } else if (IS("SCh") || IS("SCorB")) {
        int corr = IS("SCorB");
        NEED_SHIFT();
        BUSY();
        NEED_CASHIER();
        begin(r, corr ? CORRECTION : CHEQUE);
        r->op = (int)num(xml, "p1054", 0, 1, 1);
        r->print = (int)num(xml, "Print", corr, 1, 1);
        LINE("%s", corr ? "КАССОВЫЙ ЧЕК КОРРЕКЦИИ" : "КАССОВЫЙ ЧЕК");
        LINE("%s", r->op == 1 ? "ПРИХОД" : r->op == 2 ? "ВОЗВРАТ ПРИХОДА" : r->op == 3 ? "РАСХОД" : "ВОЗВРАТ РАСХОДА");
        LINE("Кассир %s", r->cashier);
        LINE("СНО %lld", num(xml, "p1055", 0, 1, 0));
        if (elem(xml, "p1008", s, sizeof s)) LINE("Покупатель: %s", s);
        if (elem(xml, "p1227", s, sizeof s)) LINE("Покупатель: %s", s);
        if (elem(xml, "p1228", s, sizeof s)) LINE("ИНН покупателя: %s", s);
        if (elem(xml, "p1009", s, sizeof s)) LINE("Адрес расчетов: %s", s);
        if (elem(xml, "p1187", s, sizeof s)) LINE("Место расчетов: %s", s);
        if (corr) {
            LINE("Коррекция %s", num(xml, "p1173", 0, 1, 0) ? "по предписанию" : "самостоятельно");
            elem(xml, "p1177", s, sizeof s);
            elem(xml, "p1179", t, sizeof t);
            LINE("Основание: %s № %s", s, t);
            if (elem(xml, "p1178", s, sizeof s)) LINE("от %s", s);
        }
    } else if (IS("OCh")) {
        if (r->doc != CHEQUE) return 33;
    } else if (IS("AddTXT") || IS("AddBC")) {
        if (r->doc == NONE) return 33;
        if (IS("AddTXT")) {
            elem(xml, "Str", s, sizeof s);
            LINE("%s", s);
        } else {
            long long type = num(xml, "TYPE", 1, 1, 0);
            elem(xml, "VAL", s, sizeof s);
            LINE("[%s %s]", type == 9 ? "QR" : type == 2 ? "EAN13" : "BARCODE", s);
        }
    } else if (IS("AddItem")) {
        long long qty = num(xml, "p1023", 0, 1000, 0), price = num(xml, "p1079", 0, 1, 0);
        long long sum = num(xml, "p1043", 0, 1, 0);
        if (r->doc == CORRECTION ? 0 : r->doc != CHEQUE || r->paid_stage) return 33;
        if ((price * qty + 500) / 1000 != sum) return 116;
        r->items++;
        r->total += sum;
        elem(xml, "p1030", s, sizeof s);
        LINE("%d. %s", r->items, s);
        elem(xml, "p1197", s, sizeof s);
        LINE("   %lld.%03lld %s x %s = %s", qty / 1000, qty % 1000, s, money(price), money(sum));
        LINE("   НДС %lld, предмет %lld, способ %lld", num(xml, "p1199", 0, 1, 0), num(xml, "p1212", 0, 1, 0),
             num(xml, "p1214", 0, 1, 0));
        if (elem(xml, "p1226", s, sizeof s)) LINE("   ИНН поставщика %s", s);
        if (elem(xml, "p1225", s, sizeof s)) LINE("   Поставщик %s", s);
        if (elem(xml, "p1171", s, sizeof s)) LINE("   Телефон поставщика %s", s);
        if (elem(xml, "p1162", s, sizeof s)) LINE("   [М] %s", s);
    } else if (IS("Total")) {
        if (r->doc != CHEQUE) return 33;
        long long due = rounded_total(r);
        ELEM("<Npr>%d</Npr><Sum>%lld</Sum><RoundSum>%lld</RoundSum><Discount>%lld</Discount>",
             r->items, r->total, due, r->total - due);
    } else if (IS("ECh") || IS("ECorB")) {
        int corr = IS("ECorB");
        static const char *tags[] = { "p1031", "p1081", "p1215", "p1216", "p1217" };
        static const char *names[] = { "НАЛИЧНЫМИ", "БЕЗНАЛИЧНЫМИ", "ПРЕДОПЛАТОЙ", "ПОСТОПЛАТОЙ", "ВСТРЕЧНЫМ ПРЕДОСТАВЛЕНИЕМ" };
        long long pay[5], paid = 0;
        if (corr ? r->doc != CORRECTION : r->doc != CHEQUE || r->paid_stage) return corr ? 39 : 33;
        if (!corr && !r->items) return 42;
        long long due = corr ? r->total : rounded_total(r);
        for (int i = 0; i < 5; i++) paid += pay[i] = num(xml, tags[i], 0, 1, 0);
        if (paid < due) return 121;
        if (due != r->total) LINE("ОКРУГЛЕНИЕ %s", money(due - r->total));
        LINE("ИТОГ %s", money(corr && !r->items ? paid : due));
        for (int i = 0; i < 5; i++)
            if (pay[i]) LINE("%s %s", names[i], money(pay[i]));
        if (paid > due && pay[0] >= paid - due && r->items) LINE("СДАЧА %s", money(paid - due));
        if (corr) {
            *kktrc = fiscalize(r, FISCAL_CORRECTION, r->print, r->items ? due : paid, 0);
            fiscal_attrs(r);
        } else r->paid_stage = 1;
    } else if (IS("CCh")) {
        if (r->doc != CHEQUE) return 33;
        if (!r->items) return 42;
        if (!r->paid_stage) return 121;
        long long due = rounded_total(r);
        if (r->op == 1) { r->inc_count++; r->inc_total += due; }
        if (r->op == 2) { r->ref_count++; r->ref_total += due; }
        fiscalize(r, FISCAL_CHEQUE, 0, due, r->inc_count + r->ref_count);
        cheque_answer(&r->docs[r->fd - 1], r->fd);
    } else if (IS("FCh") || IS("Print")) {
        int fd = IS("Print") && r->selected ? r->selected : r->fd;
        if (!fd || (IS("FCh") && r->docs[fd - 1].kind != FISCAL_CHEQUE)) return 408;
        if (!print_text(r->docs[fd - 1].text)) *kktrc = 500;
        else if (fd == r->fd) r->unprinted = 0;
        r->selected = 0;
        if (IS("FCh")) cheque_answer(&r->docs[fd - 1], fd);
    } else if (IS("GetPrnSt")) {
        ATTR(" PREVIOUS=\"%d\"", r->unprinted);
    } else if (IS("CancelFD")) {
        if (r->doc == NONE) return 37;
        begin(r, NONE);
    } else if (IS("SNonFD")) {
        BUSY();
        begin(r, NONFISCAL);
    } else if (IS("ENonFD")) {
        if (r->doc != NONFISCAL) return 33;
        r->doc = NONE;
        if (!print_text(r->text)) *kktrc = 500;
    } else if (IS("Cut")) {
        if (!getenv("SPARKLIB_NO_PAPER")) { printf("- - - - - - - - - - - - - - - -\n"); fflush(stdout); }
    } else if (IS("GetFDSize")) {
        ATTR(" SIZE=\"%d\"", r->doc == NONE ? 0 : (int)strlen(r->text));
    } else if (IS("GetOFDSt")) {
        ELEM("<p1041>99990789%08d</p1041><OFDSt>0</OFDSt><Count>%d</Count>", r->port, r->fd);
    } else if (IS("GetFNSt")) {
        ELEM("<p1041>99990789%08d</p1041><DATE>%s</DATE><FDN>%d</FDN><Code>0x0</Code>", r->port,
             r->fd ? stamp(r->docs[r->fd - 1].when, "%d.%m.%Y") : "", r->fd);
    } else if (IS("GetFDocFull")) {
        long long fd = num(xml, "FD", 1, 1, 0);
        if (fd < 1 || fd > r->fd) return 408;
        r->selected = (int)fd;
    } else return 1;
    return 0;
}

static void reply(const char *text, char *response, int *length)
{
    int n = (int)strlen(text);
    if (n > *length) n = *length > 0 ? *length : 0;
    memcpy(response, text, n);
    response[n] = 0;
    *length = n;
}

int initialize(int port, char *response, int *length)
{
    if (port < 1 || port > 65535) {
        reply("ERR_CONNECTION", response, length);
        return 1;
    }
    for (cur = regs; cur < regs + nregs && cur->port != port; cur++) {}
    if (cur == regs + nregs) {
        if (nregs == (int)(sizeof regs / sizeof *regs)) { cur = NULL; reply("ERR_CONNECTION", response, length); return 1; }
        memset(cur, 0, sizeof *cur);
        cur->port = port;
        nregs++;
    }
    reply("", response, length);
    return 0;
}

int request(const char *command, int code, char *response, int *length)
{
    char root[64], closing[80];
    const char *p = command, *end = command + strlen(command);
    size_t n = 0, len, cl;
    int rc, kktrc = 0;
    (void)code;
    if (!cur) { reply("ERR_WAITING_INIT", response, length); return 1; }
    while (isspace((unsigned char)*p)) p++;
    if (*p++ == '<')
        while (n + 1 < sizeof root && (isalnum((unsigned char)p[n]) || p[n] == '_')) n++;
    memcpy(root, p, n);
    root[n] = 0;
    while (end > p && isspace((unsigned char)end[-1])) end--;
    len = end - command;
    cl = (size_t)snprintf(closing, sizeof closing, "</%s>", root);
    if (!n || !((len >= 2 && !strncmp(end - 2, "/>", 2)) || (len >= cl && !strncmp(end - cl, closing, cl)))) {
        reply("ERR_RUNTIME", response, length);
        return 1;
    }
    attrs[0] = elems[0] = 0;
    rc = run(cur, root, command, &kktrc);
    snprintf(answer, sizeof answer, "<%s RC=\"%d\" KKTRC=\"%d\" FNRC=\"0x0\"%s>%s</%s>", root, rc, kktrc,
             rc ? "" : attrs, rc ? "" : elems, root);
    reply(answer, response, length);
    return 0;
}
