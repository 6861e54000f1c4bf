// The scripts name the period enum as GameTime.TimeOfDayPeriod from outside the PRIBEVAN
// namespace; this alias lets that form name the namespace PRIBEVAN.GameTime everywhere.
global using GameTime = PRIBEVAN.GameTime;
