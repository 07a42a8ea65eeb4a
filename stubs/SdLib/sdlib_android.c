/* A plain stand-in for the device's sound driver library (sdlib_android, a native library of the phone): it
 * keeps the banks the game registers and the sounds it creates, starts, pauses and stops, with their volume,
 * pitch and panning, but makes no sound (the placeholder audio is silent): in its place, a started sound of a
 * placeholder bank prints the sound's name, which the bank holds, on standard output. Ids start at 1; 0 is invalid. */
#include <stddef.h>
#include <stdio.h>

#define MAX_BANKS 512
#define MAX_SOUNDS 4096

static int created;
static const void *banks[MAX_BANKS + 1];
static struct { int bank, index, started, paused; float volume, pitch, panning; } sounds[MAX_SOUNDS + 1];
static int next_sound = 1;
static const char placeholder[] = "silent placeholder sound bank: ";

int SdSoundSystem_Create(const char *config) { (void)config; created = 1; return 0; }
void SdSoundSystem_Release(void) { int i; created = 0; for (i = 0; i <= MAX_BANKS; i++) banks[i] = NULL; for (i = 0; i <= MAX_SOUNDS; i++) sounds[i].bank = 0; }
int SdSoundSystem_Suspend(void) { return 0; }
int SdSoundSystem_Resume(void) { return 0; }
void SdSoundSystem_StartTimerMSEC(int interval_ms, int priority) { (void)interval_ms; (void)priority; }
void SdSoundSystem_StartTimerVSYNC(int interval_ms, int priority) { (void)interval_ms; (void)priority; }

int SdSoundSystem_AddData(const void *scd_bin)
{
	int i;
	if (!created || scd_bin == NULL) return 0;
	for (i = 1; i <= MAX_BANKS; i++) if (banks[i] == NULL) { banks[i] = scd_bin; return i; }
	return 0;
}

int SdSoundSystem_RemoveData(int bank)
{
	int i;
	if (bank < 1 || bank > MAX_BANKS || banks[bank] == NULL) return -1;
	banks[bank] = NULL;
	for (i = 1; i <= MAX_SOUNDS; i++) if (sounds[i].bank == bank) sounds[i].bank = 0;
	return 0;
}

static int valid(int id) { return id >= 1 && id <= MAX_SOUNDS && sounds[id].bank != 0; }

int SdSoundSystem_CreateSound(int bank, int index)
{
	int i, id;
	if (bank < 1 || bank > MAX_BANKS || banks[bank] == NULL) return 0;
	for (i = 0; i < MAX_SOUNDS; i++)
	{
		id = next_sound;
		next_sound = next_sound % MAX_SOUNDS + 1;
		if (sounds[id].bank == 0)
		{
			sounds[id].bank = bank; sounds[id].index = index; sounds[id].started = 0; sounds[id].paused = 0;
			sounds[id].volume = 1.0f; sounds[id].pitch = 0.0f; sounds[id].panning = 0.0f;
			return id;
		}
	}
	return 0;
}

int SdSoundSystem_SoundCtrl_Start(int id, int trans_ms)
{
	const char *bank;
	int n = 0;
	(void)trans_ms;
	if (!valid(id)) return -1;
	sounds[id].started = 1;
	/* only a placeholder bank is read (its line ends in a newline); other bank data has no known length */
	bank = (const char *)banks[sounds[id].bank];
	while (placeholder[n] != '\0' && bank[n] == placeholder[n]) n++;
	if (placeholder[n] != '\0') return 0;
	while (bank[n] != '\n' && n < 200) n++;
	printf("[sound] %.*s\n", n - (int)(sizeof placeholder - 1), bank + sizeof placeholder - 1);
	fflush(stdout);
	return 0;
}
void SdSoundSystem_SoundCtrl_Stop(int id, int trans_ms) { (void)trans_ms; if (valid(id)) sounds[id].bank = 0; }
int SdSoundSystem_SoundCtrl_IsExist(int id) { return valid(id) ? 1 : 0; }
void SdSoundSystem_SoundCtrl_SetPause(int id, int pause_on, int trans_ms) { (void)trans_ms; if (valid(id)) sounds[id].paused = pause_on != 0; }
int SdSoundSystem_SoundCtrl_IsPaused(int id) { return valid(id) && sounds[id].paused ? 1 : 0; }
void SdSoundSystem_SoundCtrl_SetVolume(int id, float volume, int trans_ms) { (void)trans_ms; if (valid(id)) sounds[id].volume = volume; }
float SdSoundSystem_SoundCtrl_GetVolume(int id) { return valid(id) ? sounds[id].volume : 0.0f; }
void SdSoundSystem_SoundCtrl_SetPitch(int id, float pitch, int trans_ms) { (void)trans_ms; if (valid(id)) sounds[id].pitch = pitch; }
void SdSoundSystem_SoundCtrl_SetPanning(int id, float panning, int trans_ms) { (void)trans_ms; if (valid(id)) sounds[id].panning = panning; }
