/* Stand-in for outside code: the Simple MAPI mail service (MAPI32.DLL, MAPISendMail).
 * Plain replacement written from its caller, Simple.FileFunctions/src/MAPIMail.cs. Instead of
 * opening a mail program it writes each message it is handed (recipients, subject, attachment
 * paths, body) to a new file in the folder that the environment variable MAPI_MAIL_DIR names.
 * Built and installed by .ci/run: gcc -shared -fPIC -o /usr/local/lib/libmapi32.so stubs/Mapi32/mapi32.c && ldconfig
 * Simple.FileFunctions.dll.config maps MAPI32.DLL to it under Mono. */
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>

#define SUCCESS_SUCCESS 0
#define MAPI_E_FAILURE 2
#define MAPI_E_ATTACHMENT_NOT_FOUND 11

typedef struct { unsigned int ulReserved, ulRecipClass; char *lpszName, *lpszAddress; unsigned int ulEIDSize; void *lpEntryID; } MapiRecipDesc;
typedef struct { unsigned int ulReserved, flFlags; int nPosition; char *lpszPathName, *lpszFileName; void *lpFileType; } MapiFileDesc;
typedef struct {
	unsigned int ulReserved; char *lpszSubject, *lpszNoteText, *lpszMessageType, *lpszDateReceived, *lpszConversationID;
	unsigned int flFlags; void *lpOriginator; unsigned int nRecipCount; MapiRecipDesc *lpRecips;
	unsigned int nFileCount; MapiFileDesc *lpFiles;
} MapiMessage;

static const char *str(const char *s) { return s ? s : ""; }

unsigned int MAPISendMail(void *lhSession, void *ulUIParam, MapiMessage *msg, unsigned int flFlags, unsigned int ulReserved)
{
	const char *dir = getenv("MAPI_MAIL_DIR");
	char path[4096];
	unsigned int i;
	int fd;
	FILE *f;
	if (!dir || !*dir || !msg || snprintf(path, sizeof path, "%s/message-XXXXXX", dir) >= (int)sizeof path)
		return MAPI_E_FAILURE;
	for (i = 0; i < msg->nFileCount; i++)
		if (access(str(msg->lpFiles[i].lpszPathName), R_OK) != 0)
			return MAPI_E_ATTACHMENT_NOT_FOUND;
	if ((fd = mkstemp(path)) < 0 || !(f = fdopen(fd, "w")))
		return MAPI_E_FAILURE;
	for (i = 0; i < msg->nRecipCount; i++)
		fprintf(f, "To: %s <%s>\n", str(msg->lpRecips[i].lpszName), str(msg->lpRecips[i].lpszAddress));
	fprintf(f, "Subject: %s\n", str(msg->lpszSubject));
	for (i = 0; i < msg->nFileCount; i++)
		fprintf(f, "Attachment: %s\n", str(msg->lpFiles[i].lpszPathName));
	fprintf(f, "\n%s\n", str(msg->lpszNoteText));
	return fclose(f) == 0 ? SUCCESS_SUCCESS : MAPI_E_FAILURE;
}
