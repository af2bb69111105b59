/*
 * Sostituto della Ade.2010.dll del CAD (stand-in, non il CAD): non comanda nessun programma.
 * Aggiunge ogni comando ricevuto, una riga ciascuno, al file indicato dalla variabile
 * d'ambiente ADE_LOG e non fa altro (non scrive l'esportazione del CAD).
 * Compilato con gcc in libAde.2010.so accanto agli assembly che caricano XmlToSqLite.
 */
#include <stdio.h>
#include <stdlib.h>

void AdeConnect(int hwnd) { (void)hwnd; }

void AdeSendCommandString(const char *command)
{
    const char *path = getenv("ADE_LOG");
    FILE *log;
    if (path == NULL || (log = fopen(path, "a")) == NULL)
        return;
    fprintf(log, "%s\n", command);
    fclose(log);
}

void AdeDisconnect(void) { }
