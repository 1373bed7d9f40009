/*
 * Plain stand-in for the Duxbury runtime engine (brltrn64.dll), built by gcc as a shared library.
 * It has the five BRLTRN_ calls that DuxburyTranslator imports (strings are UTF-16; 0 is success)
 * and back-translates only a small part of Nemeth ASCII braille to LaTeX: letters (',' before a
 * letter makes it upper case), '#' and the digits, + - ( ), ".K" for =, spaces, and '^' opening a
 * superscript that '"' or the line's end closes. Each non-blank input line gives "\(body\)" on a
 * line of its own. Any other cell, or output longer than the buffer, is an error. The tables are
 * accepted and not read.
 */
#include <ctype.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define BRLTRN_SUCCESS 0
#define BRLTRN_ERROR_ENGINE 1
#define BRLTRN_ERROR_CELL 2
#define BRLTRN_ERROR_OUTPUT_SIZE 3

typedef struct
{
    uint16_t *text;
    unsigned size;
    unsigned length;
} Output;

/* Appends an ASCII string, keeping room for the closing null. */
static int Append(Output *output, const char *text)
{
    for (; *text; text++)
    {
        if (output->length + 1 >= output->size)
        {
            return 0;
        }
        output->text[output->length++] = (uint16_t)*text;
    }
    return 1;
}

static int IsLetter(uint16_t c)
{
    return c < 128 && isalpha(c);
}

/* Closes every open superscript, going back to the baseline. */
static int CloseSuperscripts(Output *output, int *openSuperscripts)
{
    for (; *openSuperscripts > 0; (*openSuperscripts)--)
    {
        if (!Append(output, "}"))
        {
            return 0;
        }
    }
    return 1;
}

static uint16_t TranslateLine(Output *output, const uint16_t *cell, const uint16_t *end)
{
    int openSuperscripts = 0;
    char single[2] = { 0, 0 };

    if (!Append(output, "\\("))
    {
        return BRLTRN_ERROR_OUTPUT_SIZE;
    }

    for (; cell < end; cell++)
    {
        const char *text = single;
        uint16_t c = *cell;

        if (IsLetter(c))
        {
            single[0] = (char)tolower(c);
        }
        else if (c == ',' && cell + 1 < end && IsLetter(cell[1]))
        {
            single[0] = (char)toupper(*++cell);
        }
        else if (c < 128 && (isdigit(c) || strchr("+-()", c)))
        {
            single[0] = (char)c;
        }
        else if (c == '.' && cell + 1 < end && toupper(cell[1]) == 'K')
        {
            cell++;
            text = "=";
        }
        else if (c == '#' || c == ' ')
        {
            text = "";
        }
        else if (c == '^')
        {
            openSuperscripts++;
            text = "^{";
        }
        else if (c == '"')
        {
            text = "";
            if (!CloseSuperscripts(output, &openSuperscripts))
            {
                return BRLTRN_ERROR_OUTPUT_SIZE;
            }
        }
        else
        {
            return BRLTRN_ERROR_CELL;
        }

        if (!Append(output, text))
        {
            return BRLTRN_ERROR_OUTPUT_SIZE;
        }
    }

    return CloseSuperscripts(output, &openSuperscripts) && Append(output, "\\)\n")
        ? BRLTRN_SUCCESS : BRLTRN_ERROR_OUTPUT_SIZE;
}

uint16_t BRLTRN_CreateW(const uint16_t *translationTable, const uint16_t *scanningTable,
    void **engine, const uint16_t *licenseFile, const uint16_t *chiTab)
{
    (void)translationTable; (void)scanningTable; (void)licenseFile; (void)chiTab;
    *engine = malloc(1);
    return *engine ? BRLTRN_SUCCESS : BRLTRN_ERROR_ENGINE;
}

uint16_t BRLTRN_Destroy(void *engine)
{
    if (!engine)
    {
        return BRLTRN_ERROR_ENGINE;
    }
    free(engine);
    return BRLTRN_SUCCESS;
}

uint16_t BRLTRN_AddScrub(void *engine, const uint16_t *scrubTable, int stage, int initialState)
{
    (void)scrubTable; (void)stage; (void)initialState;
    return engine ? BRLTRN_SUCCESS : BRLTRN_ERROR_ENGINE;
}

uint16_t BRLTRN_AddSecondaryTranslator(void *engine, const uint16_t *translationTable,
    const uint16_t *scanningTable)
{
    (void)translationTable; (void)scanningTable;
    return engine ? BRLTRN_SUCCESS : BRLTRN_ERROR_ENGINE;
}

uint16_t BRLTRN_TranslateString(void *engine, const uint16_t *input, uint16_t *outputText,
    uint16_t outputSize, uint16_t inputCursorPos, uint16_t *outputCursorPos)
{
    Output output = { outputText, outputSize, 0 };
    uint16_t result = BRLTRN_SUCCESS;
    (void)inputCursorPos;

    if (!engine || outputSize == 0)
    {
        return BRLTRN_ERROR_ENGINE;
    }

    while (*input && result == BRLTRN_SUCCESS)
    {
        const uint16_t *end = input;
        int blank = 1;

        for (; *end && *end != '\n' && *end != '\r'; end++)
        {
            blank = blank && *end == ' ';
        }

        if (!blank)
        {
            result = TranslateLine(&output, input, end);
        }

        input = *end ? end + 1 : end;
    }

    outputText[output.length] = 0;
    *outputCursorPos = (uint16_t)output.length;
    return result;
}
