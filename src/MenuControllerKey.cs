/*
 * Lists seven menu screens as serializable enum values, numbered zero to six in declaration order.
 */
using System;

[Serializable]
public enum MenuControllerKey
{
	LocalizationMenu,
	MainMenu,
	Settings,
	NewGame,
	SelectKid,
	FirstBoot,
	SelectChapter
}
