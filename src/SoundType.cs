/*
 * Sound identifiers; SEMist restarts at 0, so MainBGM and SEMist share 0.
 */
using UnityEngine;

public enum SoundType
{
	MainBGM,
	SEMist = 0,
	SEButton,
	SECamera,
	SECoin,
	MoyashiDie,
	MoyashiFill,
	PickNormal,
	SENewGet,
	ResultFailed,
	ResultSuccess,
	PickCucumber,
}
