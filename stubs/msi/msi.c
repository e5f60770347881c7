/* Stand-in for msi.dll (Windows Installer), which can't be had here: the two calls the program
 * makes to find the report runtimes, answered from the products this build installs beside it,
 * the ReportViewer stand-in (stubs/Reporting) and the report layouts it reads (Reports/).
 * Built by src/Program.csproj as libmsi.so in the output folder, where Mono finds
 * DllImport("msi.dll"). MsiEnumProducts takes an ANSI buffer, MsiGetProductInfo UTF-16 strings. */
#include <stdint.h>
#include <string.h>

#define ERROR_SUCCESS 0
#define ERROR_INVALID_PARAMETER 87
#define ERROR_MORE_DATA 234
#define ERROR_NO_MORE_ITEMS 259
#define ERROR_UNKNOWN_PRODUCT 1605
#define ERROR_UNKNOWN_PROPERTY 1608

static const struct { const char *code, *name, *version; } products[] = {
    { "{3B7E4D10-5A2C-4F0B-9C61-2E8D7A4B1F01}", "Report Viewer Runtime", "1.0.0" },
    { "{3B7E4D10-5A2C-4F0B-9C61-2E8D7A4B1F02}", "Report Viewer Layouts", "1.0.0" },
};
#define PRODUCT_COUNT (int)(sizeof products / sizeof products[0])

int MsiEnumProducts(int index, char *product)
{
    if (product == NULL || index < 0) return ERROR_INVALID_PARAMETER;
    if (index >= PRODUCT_COUNT) return ERROR_NO_MORE_ITEMS;
    strcpy(product, products[index].code); /* the caller's buffer holds a GUID: 38 chars + NUL */
    return ERROR_SUCCESS;
}

static int equals(const uint16_t *wide, const char *text)
{
    while (*text && *wide == (unsigned char)*text) { wide++; text++; }
    return *wide == 0 && *text == 0;
}

int MsiGetProductInfo(const uint16_t *product, const uint16_t *attribute, uint16_t *value, int *length)
{
    const char *text = NULL;
    int i, size;
    if (product == NULL || attribute == NULL) return ERROR_INVALID_PARAMETER;
    for (i = 0; i < PRODUCT_COUNT && !equals(product, products[i].code); i++) ;
    if (i == PRODUCT_COUNT) return ERROR_UNKNOWN_PRODUCT;
    if (equals(attribute, "ProductName")) text = products[i].name;
    else if (equals(attribute, "VersionString")) text = products[i].version;
    else return ERROR_UNKNOWN_PROPERTY;
    size = (int)strlen(text);
    if (value == NULL || length == NULL || *length <= size)
    {
        if (length != NULL) *length = size;
        return value == NULL ? ERROR_SUCCESS : ERROR_MORE_DATA;
    }
    for (i = 0; i <= size; i++) value[i] = (unsigned char)text[i];
    *length = size;
    return ERROR_SUCCESS;
}
