/// <summary>
/// The brushing characters. The numbers are saved with each brusher and used as legacy ids in the
/// character list (ids 24 and 25 are not used), so they must not change.
/// </summary>
public enum Character
{
	LIGHTNING_MCQUEEN = 0,
	DUSTY = 1,
	SULLY = 2,
	POOH = 3,
	JAKE = 4,
	THOR = 5,
	CAPTAIN_AMERICA = 6,
	HULK = 7,
	IRON_MAN = 8,
	MICKEY = 9,
	MINNIE = 10,
	PRINCESS_ARIEL = 11,
	PRINCESS_BELLE = 12,
	PRINCESS_CINDERELLA = 13,
	PRINCESS_RAPUNZEL = 14,
	TINK = 15,
	ELSA = 16,
	DOC = 17,
	VADER = 18,
	ANNA_NoSticker = 19,
	OLAF_NoSticker = 20,
	YODA_NoSticker = 21,
	STORMTROOPER_NoSticker = 22,
	ANTMAN = 23,
	INCREDIBLES = 26,
	BB8 = 27,
	REY = 28,
	STORMTROOPER = 29,
	KYLOREN = 30,
	DORY = 31
}
