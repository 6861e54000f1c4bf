/*
 * Static entry points for script and dialogue macros. Each public method receives one macro line
 * already split into a string array and turns it into a call on a game service: stats, activities,
 * dialogue variables, events, inventories, global properties, audio, time of day, navigation, UI
 * panels, spawning or model parameters. Parameters start at args[1]; args[0] is only inspected by
 * Dialogue.Set and echoed in a few error messages. Most methods check names against
 * GameRules<MyChildRules> or GlobalProperties and log instead of throwing, but many index args
 * directly, so callers must supply every token a macro reads. The only shared state is
 * MultiPurpose._addSilently, which SilentAdd raises around one call to Add.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Fabric;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using _jalbeRen.TACoreUtils.Achievements;
using _jalbeRen.TACoreUtils.Core;

namespace Lantaro.MyChild
{
	public static class Macro
	{
		/// <summary>
		/// Returns the string held by a global property named propertyName. It returns null when no
		/// such property exists or when the property's declared Type is not string, so callers can
		/// treat null as "not a string property".
		/// </summary>
		public static string TryGetStringFromPossibleProperty( string propertyName )
		{
			if( !GlobalProperties.Contains( propertyName ) ) return null;

			GameProperty property = GlobalProperties.Instance[ propertyName ];
			if( property.Type != typeof( string ) ) return null;

			return property.Get<string>();
		}

		public static class Achievement
		{
			/// <summary>
			/// Expects args[1] to be an Achievements name and args[2] an unsigned integer, for
			/// example "UpdateStat SomeStat 3". The length check requires three entries because
			/// args[0] is not a parameter. The parsed pair goes to
			/// TAStatsManagerBase.Instance.UpdateStat.
			/// </summary>
			public static void UpdateStat(string[] args)
			{
				if( args.Length < 3 )
				{
					Log.Error( "Update stat macro needs 2 parameters, enum name and value" );
					return;
				}

				// The true argument makes the name match case-insensitive, so "somestat" and
				// "SomeStat" resolve to the same enum value.
				object achievementEnum = Enum.Parse( typeof( Achievements ), args[1], true );
				if( !( achievementEnum is Achievements ) )
				{
					Log.Error( "Update stat macro was unable to cast " + args[1] + " to valid achievement" );
					return;
				}

				uint value = 0;
				// uint.TryParse rejects negative numbers, decimals and values above uint.MaxValue,
				// so those inputs are logged and no stat changes.
				if( !uint.TryParse( args[2], out value) )
				{
					Log.Error( "Update stat macro was unable to cast " + args[2] + " to valid integer" );
					return;
				}

				TAStatsManagerBase.Instance.UpdateStat( ( Achievements )achievementEnum, value );
			}

			/// <summary>
			/// Same validation as UpdateStat, but the value is handed to SetStat instead of
			/// UpdateStat.
			/// </summary>
			public static void SetStat( string[] args )
			{
				if( args.Length < 3 )
				{
					Log.Error( "Update stat macro needs 2 parameters, enum name and value" );
					return;
				}

				object achievementEnum = Enum.Parse( typeof( Achievements ), args[1], true );
				if( !( achievementEnum is Achievements ) )
				{
					Log.Error( "Update stat macro was unable to cast " + args[1] + " to valid achievement" );
					return;
				}

				uint value = 0;
				if( !uint.TryParse( args[2], out value ) )
				{
					Log.Error( "Update stat macro was unable to cast " + args[2] + " to valid integer" );
					return;
				}

				TAStatsManagerBase.Instance.SetStat( ( Achievements )achievementEnum, value );
			}
		}

		public static class ActivityMacro
		{
			/// <summary>
			/// Runs only when args[1] is "activity" in any letter case; any other word returns
			/// without logging. args[2] is then passed as the activity name to ActivityService.
			/// </summary>
			public static void Start( string[] args )
			{
				if( !args [ 1 ].ToLower().Equals( "activity" ) ) return;
				string activityName = args [ 2 ];
				ActivityService.Instance.StartActivity( activityName );
			}
		}

		public static class Dialogue
		{
			/*
			 * Format = Add $XYZ variable amount
			 * It will be treated as $XYZ = $XZY (+ | - | *) amount
			 */
			public static void Set( string[] tokens )
			{
				// A leading "set" token, in any case, is stripped, so "set $x add 1" and "$x add
				// 1" are parsed the same way.
				if( tokens [ 0 ].EqualsInvariantLower( "set" ) ) 
					tokens = tokens.TakeFrom( 1 ); // Remove set from the token list

				Type type;
				object val;
				var varName = "";
				var expression = string.Empty;

				var implementation = Game.Find<DialogueImplementation>();
				// ErrorIf only logs; execution continues with the implementation value as found.
				Log.ErrorIf( "Macro", implementation == null, "No dialogue implementation" );
				// Multiple tokens are rejoined with single spaces, so ParseOpVal always sees one
				// expression string. For example ["$Gold", "+=", "5"] becomes "$Gold += 5". An
				// empty or null token array leaves the expression empty.
				if( !tokens.IsNullOrEmpty() )
					expression = tokens.Length > 1 ? string.Join( " ", tokens ) : tokens [ 0 ]; // Piece together fragments first.

				// Check each operator if present, if present = set varible from parsed op and val
				if( PRIBEVAN.Dialogue.ParseOpVal( expression, "add", out varName, out val, out type ) )
				{
					implementation.AddToVar( varName, val, type );
					return;
				}

				// The operator checks run top to bottom and the first ParseOpVal call that returns
				// true picks the handler and returns. Reordering them can change which operation
				// an expression triggers.
				if( PRIBEVAN.Dialogue.ParseOpVal( expression, "+=", out varName, out val, out type ) )
				{
					implementation.AddToVar( varName, val, type );
					return;
				}

				if( PRIBEVAN.Dialogue.ParseOpVal( expression, "+", out varName, out val, out type ) )
				{
					implementation.AddToVar( varName, val, type );
					return;
				}

				// The subtract, -= and - forms all route to SubtrackFromVar with the parsed name,
				// value and type.
				if( PRIBEVAN.Dialogue.ParseOpVal( expression, "subtract", out varName, out val, out type ) )
				{
					implementation.SubtrackFromVar( varName, val, type );
					return;
				}

				if( PRIBEVAN.Dialogue.ParseOpVal( expression, "-=", out varName, out val, out type ) )
				{
					implementation.SubtrackFromVar( varName, val, type );
					return;
				}

				if( PRIBEVAN.Dialogue.ParseOpVal( expression, "-", out varName, out val, out type ) )
				{
					implementation.SubtrackFromVar( varName, val, type );
					return;
				}

				// The =, == and " to " forms all assign through SetVar. " to " is padded with
				// spaces so it is searched as a separate word.
				if( PRIBEVAN.Dialogue.ParseOpVal( expression, "=", out varName, out val, out type ) )
				{
					implementation.SetVar( varName, val, type );
					return;
				}

				if( PRIBEVAN.Dialogue.ParseOpVal( expression, "==", out varName, out val, out type ) )
				{
					implementation.SetVar( varName, val, type );
					return;
				}

				if (PRIBEVAN.Dialogue.ParseOpVal(expression, " to ", out varName, out val, out type))
				{
					implementation.SetVar(varName, val, type);
					return;
				}
				// Reached only when no operator matched. The line is then treated as a game event
				// name, and exceptions are caught and logged with the expression and tokens
				// instead of propagating.
				try
				{
					// Uses the second remaining token with every "$" removed, and the dialogue as
					// the event source. For example, tokens ["fire", "$DoorOpened"] fire
					// "DoorOpened". A single-token line throws here and lands in the catch.
					GameEventService.Fire( tokens [ 1 ].Replace( "$", "" ), implementation.Dialogue );
				}
				catch( Exception e )
				{
					Log.Error( "Macro", "Unsupported operation in line: " + expression + ". " + PRIBEVAN.Dialogue.TokensToString( tokens ) + "\n\n" + e.Message + " : " + e.StackTrace );
				}
			}
		}

		public static class Event
		{
			/// <summary>
			/// Runs the prompt only if args[1] is one of Prompts.Values. Unknown ids return
			/// silently without logging.
			/// </summary>
			public static void Prompt( string[] args )
			{
				string pID = args [ 1 ];
				if( !Prompts.Values.Contains( pID ) ) return;
				GameManager.Instance.TryRunPrompt( pID, true );
			}

			/// <summary>
			/// Fires the event named args[1] with GameManager.Instance as its source. FireASAP
			/// below differs only in calling GameEventService.FireASAP.
			/// </summary>
			public static void Fire( string[] args )
			{
				GameEventService.Fire( args [ 1 ], GameManager.Instance );
			}

			public static void FireASAP( string[] args )
			{
				GameEventService.FireASAP( args [ 1 ], GameManager.Instance );
			}
		}

		public static class GameItemMacro
		{
			/// <summary>
			/// Breaks an item named in args[1]. The item may be given directly or through a global
			/// string property holding its name.
			/// </summary>
			public static void Break( string[] args )
			{
				string itemName = args [ 1 ];

				if( !GameRules<MyChildRules>.Contains<GameItem>( itemName ) )
				{
					// Fallback path: args[1] is treated as a property name. The lookup succeeds
					// only if that property holds a string that is itself a known GameItem name;
					// otherwise the original argument is logged.
					itemName = Macro.TryGetStringFromPossibleProperty( itemName );
					if( itemName == null || !GameRules<MyChildRules>.Contains<GameItem>( itemName ) )
					{
						Log.Error( "Unable to parse param " + args[ 1 ] + " to GameItem" );
						return;
					}
				}
				
				GameItem g;
				GameInventory playerInventory = GameRules<MyChildRules>.Get<GameInventory>( "PlayerInventory" );
				// Prefers the instance already in the player's inventory, found by exact Name
				// match. The rule definition from GameRules is used only when the player does not
				// hold the item.
				if( !playerInventory.HaveItem( itemName ) )
				{
					g = GameRules<MyChildRules>.Get<GameItem>( itemName );
				}
				else
				{
					g = playerInventory.Items.Find( ( t ) =>
					{
						return t.Name == itemName;
					} );
				}

				// Items that do not implement IBreakableItem are logged and left unchanged.
				IBreakableItem b = ( g as IBreakableItem );
				if( b == null )
				{
					Log.Error( "Macro", "Unable to break item " + g.Name + " since it's not a breakable gameitem" );
					return;
				}
				b.Break();
			}

			/// <summary>
			/// Unlike Break, args[1] must be a GameItem name; there is no property fallback. The
			/// inventory copy is preferred over the rule definition, here looked up through
			/// GetItem.
			/// </summary>
			public static void Equip( string[] args )
			{
				string itemName = args [ 1 ];

				if( !GameRules<MyChildRules>.Contains<GameItem>( itemName ) )
				{
					Log.Error( "Unable to parse param " + args[ 1 ] + " to GameItem" );
					return;
				}

				GameItem g;
				GameInventory playerInventory = GameRules<MyChildRules>.Get<GameInventory>( "PlayerInventory" );
				if( playerInventory.HaveItem( itemName ) )
				{
					g = playerInventory.GetItem( itemName );
				}
				else
				{
					g = GameRules<MyChildRules>.Get<GameItem>( itemName );
				}

				IEquippableItem b = ( g as IEquippableItem );
				if( b == null )
				{
					Log.Error( "Macro", "Unable to equip item " + g.Name + " since it's not a equippable gameitem" );
					return;
				}
				b.Equip();
			}

			/// <summary>
			/// Always acts on the rule definition from GameRules and never looks in the player
			/// inventory. This differs from Equip, which prefers the inventory instance.
			/// </summary>
			public static void Unequip( string[] args )
			{
				string itemName = args [ 1 ];

				if( !GameRules<MyChildRules>.Contains<GameItem>( itemName ) )
				{
					Log.Error( "Unable to parse param " + args[ 1 ] + " to GameItem" );
					return;
				}

				GameItem g = GameRules<MyChildRules>.Get<GameItem>( itemName );

				IEquippableItem b = ( g as IEquippableItem );
				if( b == null )
				{
					Log.Error( "Macro", "Unable to unequip item " + g.Name + " since it's not a equippable gameitem" );
					return;
				}
				b.Unequip();
			}

			/// <summary>
			/// Equips a ClothingItem only if the player already owns it. A known item that is not
			/// in the inventory returns without logging.
			/// </summary>
			public static void ChangeClothes( string[] args )
			{
				string itemName = args [ 1 ];

				if( !GameRules<MyChildRules>.Contains<GameItem>( itemName ) )
				{
					Log.Error( "Unable to parse param " + args[ 1 ] + " to GameItem" );
					return;
				}

				GameInventory playerInventory = GameRules<MyChildRules>.Get<GameInventory>( "PlayerInventory" );
				if( !playerInventory.HaveItem( itemName ) ) return;

				GameItem g = playerInventory.Items.Find( ( t ) => 
				{
					return t.Name == itemName;
				});

				ClothingItem c = ( g as ClothingItem );
				if( c == null )
				{
					Log.Error( "Macro", "Unable to change into item " + g.Name + " since it's not a clothing gameitem" );
					return;
				}
				c.Equip();
			}
		}

		public static class MultiPurpose
		{
			/// <summary>
			/// True only while SilentAdd is running Add. The "historical" and "item" cases pass it
			/// on so unlocks and inventory additions happen silently.
			/// </summary>
			static bool _addSilently;
			/// <summary>
			/// Dispatches on args[1], case-insensitive, and reads the value from args[2]. Any word
			/// not listed falls to the default case, which treats args[1] as a global property to
			/// add to.
			/// </summary>
			public static void Add( string[] args )
			{
				string variableName = args [ 1 ].ToLower();
				switch( variableName )
				{
					case "buff":
						string buffName = args [ 2 ];
						Game.Find<Character>().MoodMatrix.AddTrait( buffName );
						break;

					case "activity":
						string additionalActivityName = args [ 2 ];
						ActivityService.Instance.AddActivity( additionalActivityName ); 
						break;

					case "dialogue":
						string additionalDialaogueName = args [ 2 ];
						ActivityService.Instance.AddDialogue( additionalDialaogueName );
						break;

					case "promise":
						ActivityService.Instance.AddPromise( args [ 2 ] );
						break;

					case "historical":
						string bookName = args [ 2 ];

						if( !GameRules<MyChildRules>.Contains<PageRule>( bookName ) )
						{
							Log.Error( "Unable to add historical book " + bookName + " as the name doesn't exist" );
							return;
						}

						// GetAs is called with true and the result is unlocked directly. The
						// Contains check above is what keeps unknown book names from reaching this
						// line.
						GameRules<MyChildRules>.GetAs<PageRule, HistoricalBook>( bookName, true ).Unlock( _addSilently );

						break;

					case "item":
						string itemName = args [ 2 ];
						string inventoryName = "";
						// An optional args[3] names the target inventory; without it the item goes
						// to "PlayerInventory".
						if( args.Length > 3 )
						{
							inventoryName = args [ 3 ];
						}
						else
						{
							inventoryName = "PlayerInventory";
						}

						GameInventory targetInventory = GameRules<MyChildRules>.Get<GameInventory>( inventoryName );

						if( targetInventory == null )
						{
							Log.Error( "Macro", "Misspelling or non existing Inventory - " + inventoryName );
							return;
						}

						// When the item name is unknown, the log includes the nearest known
						// GameItem key from RuleUtil.FindClosestMatch to help spot misspellings.
						if( !GameRules<MyChildRules>.Contains<GameItem>( itemName ) )
						{
							string closestMatch = RuleUtil.FindClosestMatch( itemName, GameRules<MyChildRules>.Instance.GetKeys<GameItem>() );
							Log.Error( "Macro", "Can't add item '" + itemName + "' as it doesn't exist. Closest match is '" + closestMatch + "'");
							return;
						}

						GameItem addItem = GameRules<MyChildRules>.Get<GameItem>( itemName );
						targetInventory.AddItem( addItem, _addSilently );
						break;

					// Reduces the three cleanliness properties by an amount derived from args[2].
					// A value that does not parse as a float returns silently.
					case "dirt":
						float configurableDirtiness;
						if( !float.TryParse( args [ 2 ], out configurableDirtiness ) )
						{
							return;
						}

						// Compares the requested amount plus the current MyChildProperty.Dirtiness
						// against 1. For example, 0.6 with a current dirtiness of 0.5 gives 1.1,
						// so every part is set to 0.
						if( configurableDirtiness + MyChildProperty.Dirtiness >= 1 )
						{
							// Reaching the maximum dirtiness makes every body part fully dirty.
							UpdateCleanlinessValues( 0, 0, 0 );
							return;
						}

						// determine modified dirtiness factor based on the parameter
						float maxDirtFactor = UnityEngine.Mathf.Clamp( configurableDirtiness, 0f, 1f ) * 3f;

						// Working copy of the three properties. The loop edits only this copy, and
						// the results are written once at the end.
						Dictionary<string,float> cleanLevel = new Dictionary<string,float>();
						cleanLevel[ "CleanlinessBody" ] = GlobalProperties.Get<float>( "CleanlinessBody" );
						cleanLevel[ "CleanlinessFace" ] = GlobalProperties.Get<float>( "CleanlinessFace" );
						cleanLevel[ "CleanlinessClothes" ] = GlobalProperties.Get<float>( "CleanlinessClothes" );

						// We don't want it to call this too many times on the small reduction off, might freeze the game.
						int passes = 0;
						// Spread the dirt over different (dirty) body parts.
						while( maxDirtFactor > 0f ) 
						{
							// Each pass removes at most 0.1 and at most 10 passes run, so one call
							// lowers the total cleanliness by at most 1.0 even when the budget is
							// 3. A budget of 0.75 takes about eight passes: seven of 0.1 and one
							// of about 0.05.
							passes++;
							if( passes > 10 ) break;

							// Get keys corresponding to body parts dirty enough.
							var bodyPartsToDirty = cleanLevel.Where( kv => kv.Value > 0 ).Select( kv => kv.Key );
							// Stops early once every part is at 0, leaving any remaining budget
							// unused.
							if( bodyPartsToDirty.Count() <= 0 ) break;

							// Pick body part to dirty by random
							string bodyPartToDirty = bodyPartsToDirty.ToArray()
								[ UnityEngine.Random.Range( 0, bodyPartsToDirty.Count() ) ];

							// Apply the dirt but not below 0
							float dirtStep = maxDirtFactor >= 0.1f ? 0.1f : maxDirtFactor;
							// The test uses a fixed 0.1 rather than dirtStep. A part below 0.1
							// takes the else branch instead.
							if( cleanLevel[ bodyPartToDirty ] - ( 0.1f ) >= 0 )
							{
								// Full step: both the chosen part and the remaining budget drop by
								// the same amount, so the budget counts exactly what has been
								// removed.
								cleanLevel[ bodyPartToDirty ] -= dirtStep;
								maxDirtFactor -= dirtStep;
							}
							else
							{
								// Else branch: the part is reduced by the smaller of dirtStep and
								// its current level. For example, a level of 0.05 with a step of 0.1
								// removes 0.05, leaving 0.
								float tempDirt = UnityEngine.Mathf.Min( dirtStep, cleanLevel[ bodyPartToDirty ] );
								cleanLevel[ bodyPartToDirty ] -= tempDirt;
								maxDirtFactor -= tempDirt;
							}
						}

						// Writes the three working values back through UpdateCleanlinessValues,
						// which rounds each one.
						UpdateCleanlinessValues( 
							cleanLevel[ "CleanlinessBody" ],
							cleanLevel[ "CleanlinessFace" ],
							cleanLevel[ "CleanlinessClothes" ]);
						break;

					default:
						// Fallback for any other word: args[1] is taken as a property name, with
						// an optional leading "$". The error below is logged only when that add
						// fails.
						if( ParsePropertyAdd( args [ 1 ], args [ 2 ] ) )
							break;

						Log.Error( "Macro", "Misspelling or trying to add a type that is still not confgured for dialogue adding - " + args [ 1 ] );
						break;
				}
			}

			/// <summary>
			/// Sets the shared flag, runs Add with the same arguments, then clears the flag again.
			/// </summary>
			public static void SilentAdd( string[] args )
			{
				_addSilently = true;
				Add( args );
				_addSilently = false;
			}

			/// <summary>
			/// Each value is rounded to one decimal before it is stored. For example, 0.449 is
			/// stored as 0.4, which also removes small float drift left by the 0.1 steps.
			/// </summary>
			static void UpdateCleanlinessValues( float CleanlinessBody, float CleanlinessFace, float CleanlinessClothes )
			{
			// Set the actual bodypart values regardless of former result.
				GlobalProperties.Set<float>( "CleanlinessBody",
					( float )System.Math.Round( CleanlinessBody, 1 ));
				GlobalProperties.Set<float>("CleanlinessFace",
					(float)System.Math.Round(CleanlinessFace, 1));
				GlobalProperties.Set<float>( "CleanlinessClothes",
					( float )System.Math.Round( CleanlinessClothes, 1 ));
			}

			/// <summary>
			/// Adds a number to an existing global property. The type is chosen by the value's
			/// format: "5" calls Add&lt;int&gt; and "0.5" calls Add&lt;float&gt;. Returns false
			/// when the property is unknown or the value is neither number, which makes Add log an
			/// error.
			/// </summary>
			static bool ParsePropertyAdd( string name, string value )
			{
				if( name.StartsWith( "$" ) )
				{
					name = name.Substring( 1 );
				}
				if( !GlobalProperties.Contains( name ) ) return false;

				int intVal;

				if(int.TryParse( value, out intVal ))
				{
					GlobalProperties.Add<int>( name, intVal );
					return true;
				}

				float floatVal;

				if(float.TryParse( value, out floatVal ))
				{
					GlobalProperties.Add<float>( name, floatVal );
					return true;
				}

				return false;
			}

			/// <summary>
			/// Only the target "music" is handled, with type "down" or "up" in any case. Every
			/// other type or target is logged and does nothing.
			/// </summary>
			public static void Fade( string[] args )
			{
				string type = args [ 1 ].ToLower();
				string target = args [ 2 ].ToLower();

				FabricAudioController audioController = Audio.AudioManager.GetController<FabricAudioController>();

				// "down" stops music, and "up" restarts the default music event with false as its
				// argument.
				if( target.EqualsInvariantLower( "music" ) )
				{
					if( type.EqualsInvariantLower( "down" ) )
					{
						//NOTE: This should remain an abstraction for now since it is mapped in controller, 
						//running a reduction of music should be done in the music assembly
						audioController.StopMusic();
					}
					else if ( type.EqualsInvariantLower( "up" ) ) 
					{
						//NOTE we are running play music here, the param for restart should probably be passed in from the dialgoue macro.
						audioController.PlayMusicEvent( false );
					}
					else
					{
						Log.Error( "Fade macro implementation did not implemented the command: "+ type );				
					}
				}
				else
				{
					Log.Error( "Fade macro implementation was not implemented for target: "+ target );
				}
			}

			/// <summary>
			/// Dispatches on args[1] in any case. strVoiceClipName is a lower-cased copy of
			/// args[2], or empty when there is no args[2]. Unknown types fall through the switch
			/// without any effect or log.
			/// </summary>
			public static void Play( string[] args )
			{
				string strVoiceClipName = string.Empty;

				// Some of the play macros supports an additional variable:
				if( args.ExistsAt( 2 ) ) strVoiceClipName = args [ 2 ].ToLower();			
				// Pull the audio controller in from static access.
				FabricAudioController audioController = Audio.AudioManager.GetController<FabricAudioController>();

				switch( args [ 1 ].ToLower() )
				{
					case "audio":
						// The audio and sfx cases read args[2] directly, keeping its original
						// case, rather than using the lower-cased copy. These cases therefore need
						// args[2] to be present.
						string voiceClipName = args [ 2 ];
						if( !string.IsNullOrEmpty( voiceClipName ) )
						{
							// NOTE: This should remain an abstraction for now since it is mapped in controller, 
							//running a reduction of music should be done in the music assembly
							Audio.AudioManager.Controller.PlayAudioEvent( voiceClipName, true );
						}
						else
						{
							Log.Error( "audio parameter was null" );
						}
						break;

					case "sfx":
						string sfxName = args [ 2 ];
						if( !string.IsNullOrEmpty( sfxName ) )
						{
							// NOTE: This should remain an abstraction for now since it is mapped in controller, 
							//running a reduction of music should be done in the music assembly
							Audio.AudioManager.Controller.PlayAudioEvent( sfxName, true );
						}
						else
						{
							Log.Error( "audio parameter was null" );
						}
						break;

					case "music":
						bool restart = false;
						// Restart is true only when args[3] is "restart" in any case; anything
						// else leaves it false. With a name the named music event plays, otherwise
						// the default music event plays.
						if( args.ExistsAt( 3 ) && args[ 3 ].ToLower() == "restart" ) restart = true;

						if( !string.IsNullOrEmpty( strVoiceClipName ) )
							audioController.PlayMusicEvent( strVoiceClipName, restart );
						else
							audioController.PlayMusicEvent( restart );
						
						break;
		
					case "stinger":
						bool restartStinger = false;
						if( args.ExistsAt( 3 ) && args[ 3 ].ToLower() == "restart" ) restartStinger = true;

						if( !string.IsNullOrEmpty( strVoiceClipName ) )
							audioController.PlayStingerEvent( strVoiceClipName, restartStinger );
						else
							Log.Error( "Music parameter was null" );					
						break;

					case "motion":
						bool restartMotion = false;
						if( args.ExistsAt( 3 ) && args[ 3 ].ToLower() == "restart" ) restartMotion = true;

						if( !string.IsNullOrEmpty( strVoiceClipName ) )
							audioController.PlayMotionEvent( strVoiceClipName, restartMotion );
						else
							Log.Error( "Music parameter was null" );					
					
						break;

					// Kept so older "Play audiostop <name>" lines still stop the event. It logs an
					// error each time it runs.
					case "audiostop":
						string voiceClipNameToStop = args [ 2 ];
		
						if( !string.IsNullOrEmpty( voiceClipNameToStop ) )
						{
							Log.Error("Calling deprecated Play command 'audiostop'.");
							//NOTE: This should remain an abstraction for now since it is mapped in controller, 
							//running a reduction of music should be done in the music assembly
							Audio.AudioManager.Controller.StopAudioEvent( voiceClipNameToStop );
						}
						// NOTE: deprecated operation, only available to handle backward compabilitity
						break;
				}
			}

			/// <summary>
			/// Stops sound by type, with args[2] lower-cased as the optional name. Unknown types do
			/// nothing.
			/// </summary>
			public static void Stop( string[] args )
			{
				string type     = args [ 1 ].ToLower();
				string name     = String.Empty;


				// Some of the play macros supports an additional variable:
				if( args.ExistsAt( 2 ) ) name = args [ 2 ].ToLower();			
				// Pull the audio controller in from static access.
				FabricAudioController audioController = Audio.AudioManager.GetController<FabricAudioController>();

				switch( type )
				{
					case "audio":
						if( !string.IsNullOrEmpty( name ) )
						{
							//NOTE: This should remain an abstraction for now since it is mapped in controller, 
							//running a reduction of music should be done in the music assembly

							Audio.AudioManager.Controller.StopAudioEvent( name );
						}
						else
						{
							Log.Error("Audio parameter was null");
						}
						break;

					// With a name only that music event stops; without one StopMusic stops music
					// in general. This is the only case where a missing name is not logged as an
					// error.
					case "music":
						if( !string.IsNullOrEmpty( name ) )
						{
							audioController.StopMusicEvent( name );
						}
						else
						{
							audioController.StopMusic();
						}
						break;

					case "stinger":
						if( !string.IsNullOrEmpty( name ) )
						{
							//NOTE: This should remain an abstraction for now since it is mapped in controller, 
							//running a reduction of music should be done in the music assembly

							Audio.AudioManager.Controller.StopAudioEvent( name );
						}
						else
						{
							Log.Error("Audio parameter was null");
						}
						break;
				}
			}

			/// <summary>
			/// Changes the current time of day period
			/// </summary>
			public static void Major( string[] args )
			{
				// Changes the current time-of-day period to args[1], matched case-insensitively
				// against TimeOfDayPeriod names.
				if( string.IsNullOrEmpty( args [ 1 ] ) )
				{
					Log.Error( "Major macro had no parameter" );
					return;
				}

				object period = Enum.Parse( typeof( PRIBEVAN.GameTime.TimeOfDayPeriod ), args [ 1 ], true );
				if( period is PRIBEVAN.GameTime.TimeOfDayPeriod )
				{
					// The values 1 and true are passed unchanged to UpdatePeriod; their meaning is
					// defined by GameTimeService.
					GameTimeService.Instance.UpdatePeriod( ( PRIBEVAN.GameTime.TimeOfDayPeriod )period, 1, true );
					return;
				}

				Log.Error( "Change Major Macro", "Unable to parse \"" + args [ 1 ] + "\" to TimeOfDayPeriod" );
			}

			/// <summary>
			/// Mirror of Add for buffs, activities and items. Names are case-insensitive in the
			/// switch, and there is no property branch.
			/// </summary>
			public static void Remove( string[] args )
			{
				string variableName = args [ 1 ].ToLower();
				switch( variableName )
				{
					case "buff":
						string buffName = args [ 2 ];
						Game.Find<Character>().MoodMatrix.RemoveTrait( buffName );
						break;

					case "activity":
						string activityName = args [ 2 ];
						// args[3] is forwarded as the second argument to RemoveActivity. When it
						// is absent the literal "Undefined" is passed instead.
						if( args.Length > 3 )
						{
							ActivityService.Instance.RemoveActivity( activityName, args [ 3 ] );
						}
						else
						{
							ActivityService.Instance.RemoveActivity( activityName, "Undefined" );
						}
						break;

					case "item":
						string itemName = args [ 2 ];
						string inventoryName = "";
						if( args.Length > 3 )
						{
							inventoryName = args [ 3 ];
						}
						else
						{
							inventoryName = "PlayerInventory";
						}

						GameInventory inventory = GameRules<MyChildRules>.Get<GameInventory>( inventoryName );

						if( inventory == null )
						{
							Log.Error( "Macro", "Misspelling or non existing Inventory - " + inventoryName );
							return;
						}

						// "all" clears a whole inventory with RemoveAllItems(true). The guard
						// below compares the inventory name exactly, so only the literal
						// "PlayerInventory" is protected.
						if( itemName.ToLower() == "all" )
						{
							if( inventoryName == "PlayerInventory" )
							{
								Log.Error( "Macro", "The PlayerInventory can not be cleared of items" );
								return;
							}

							inventory.RemoveAllItems( true );
							return;
						}

						GameItem removeItem = GameRules<MyChildRules>.Get<GameItem>( itemName );
						if( removeItem == null )
						{
							Log.Error( "Macro", "Misspelling or non existing Inventory Item '" + itemName + "'" );
							return;
						}

						// Removes the rule definition of the item, passing false.
						inventory.RemoveItem( removeItem, false );
						break;

					default:
						// A "$" name here is logged as a misuse; this method never treats it as a
						// property.
						if( args [ 1 ].StartsWith( "$" ) )
						{
							Log.Error( "Macro", "You are attempting to use the Add macro to set a variable this is wrong: " + string.Join( " ", args ) );
							return;
						}

						Log.Error( "Macro", "Misspelling or trying to remove a type that is still not confgured for dialogue removing - " + args [ 1 ] );
						break;
				}
			}

			/// <summary>
			/// Assigns args[2] to the property named in args[1] with force set to false. ForceSet
			/// below is the same with force true. Both log a generic error when ParsePropertySet
			/// fails.
			/// </summary>
			public static void Set( string[] args )
			{
				if( ParsePropertySet( args [ 1 ], args [ 2 ], false ) ) return;

				Log.Error( "Macro", "Misspelling or trying to set a type that is still not confgured for macro setting - " + args [ 1 ] );
			}

			public static void ForceSet( string[] args )
			{
				if( ParsePropertySet( args [ 1 ], args [ 2 ], true ) ) return;

				Log.Error( "Macro", "Misspelling or trying to set a type that is still not confgured for macro setting - " + args [ 1 ] );
			}

			/// <summary>
			/// The value is parsed in a fixed order: int, then bool, then float, then a plain
			/// string. The first format that fits picks the Set&lt;T&gt; type. For example, "1"
			/// becomes int even if the property holds floats, "true" becomes bool, "1.5" becomes
			/// float and "abc" becomes string. Unlike ParsePropertyAdd, the name is not stripped of
			/// a leading "$".
			/// </summary>
			static bool ParsePropertySet( string name, string value, bool force = false )
			{
				if( !GlobalProperties.Contains( name ) )
				{
					Log.Error( "Macro", "Variable '" + name + "' is not a known Property. Can't set the value " + value + "!" );
					return false;
				}

				int intVal;

				if( int.TryParse( value, out intVal ) )
				{
					GlobalProperties.Set<int>( name, intVal, force );
					return true;
				}

				bool boolVal;

				if( bool.TryParse( value, out boolVal ) )
				{
					GlobalProperties.Set<bool>( name, boolVal, force );
					return true;
				}

				float floatVal;

				if( float.TryParse( value, out floatVal ) )
				{
					GlobalProperties.Set<float>( name, floatVal, force );
					return true;
				}

				// Last resort: the raw text is stored as a string. Any exception from
				// GlobalProperties is logged and reported as failure instead of propagating.
				try
				{
					GlobalProperties.Set<string>( name, value, force );
				}
				catch( Exception e )
				{
					Log.Error( "Macro", "Exception caught trying to set property " + name + " with value " + value + ". Exception: " + e );
					return false;
				}

				return true;
			}
		}

		public static class Navigation
		{
			/// <summary>
			/// Lock and Unlock resolve args[1] as an INavigation rule and log when the lookup
			/// returns null.
			/// </summary>
			public static void Lock( string[] args )
			{
				string navigationName = args [ 1 ];
				INavigation navigation = PRIBEVAN.GameRules<MyChildRules>.Get<INavigation>( navigationName );

				if( navigation != null )
				{
					navigation.Lock();
					return;
				}
				
				Log.Error( "Macro", "Unable to find navigation to lock with name " + navigationName );
			}

			public static void Unlock( string[] args )
			{
				string navigationName = args [ 1 ];
				INavigation navigation = PRIBEVAN.GameRules<MyChildRules>.Get<INavigation>( navigationName );

				if( navigation != null )
				{
					navigation.Unlock();
					return;
				}
				
				Log.Error( "Macro", "Unable to find navigation to unlock with name " + navigationName );
			}

			/// <summary>
			/// UnlockOnly is defined only on the concrete Lantaro.MyChild.Navigation type. Other
			/// INavigation implementations are logged by type name and skipped.
			/// </summary>
			public static void UnlockOnly( string[] args )
			{
				INavigation navigation = PRIBEVAN.GameRules<MyChildRules>.Get<INavigation>( args [ 1 ] );
				Lantaro.MyChild.Navigation roomNav = navigation as Lantaro.MyChild.Navigation;

				if( roomNav == null )
				{
					Log.Error( "Navigation", "Can't run UnlockOnly on navigation of type " + navigation.GetType().Name );
					return;
				}

				roomNav.UnlockOnly();
			}

			/// <summary>
			/// The destination is unlocked before ChangeToNavigation is called, so a locked
			/// navigation can still be entered through this macro.
			/// </summary>
			public static void GoTo( string[] args )
			{
				string id = args [ 1 ];
				Lantaro.MyChild.Navigation navigation = PRIBEVAN.GameRules<MyChildRules>.GetAs<INavigation, Lantaro.MyChild.Navigation>( id, true );

				if( navigation != null)
				{
					navigation.Unlock();
					navigation.ChangeToNavigation();
					return;
				}

				Log.Error( "Navigation", "Trying to run Goto macro with destination " + id + ", which isn't a valid navigation name");
			}
		}

		public static class Panel
		{
			/// <summary>
			/// Enables a named panel. A two-token line uses args[1] as the full panel name; a
			/// three-token line builds the name from args[1] and args[2]. Any other length is
			/// logged.
			/// </summary>
			public static void Show( string[] args )
			{
				//NOTE: Macro = Show Game.UI.Inventory == two arguments
				//NOTE: Macro = Show Game.UI Inventory == three arguments

				// Show {Panel.Id} when we provide 2 arguments
				if( args.Length == 2 )
				{
					string panelname = args [ 1 ];

					AbstractNamedPanel abstractPanel = Game.Find<AbstractNamedPanel>( panelname );

					if( abstractPanel == null )
					{
						string closestMatch = RuleUtil.FindClosestMatch( panelname, NamedUtils.GetNames( Game.FindAll<AbstractNamedPanel>() ) );
						Log.Error( "Macro", "No Panel named '" + panelname + "' found, closest match is '" + closestMatch +"'" );
						return;
					}
					
					abstractPanel.SetEnabled( true );
				}
				// Show {Panel.Text}_{Panel.Id} when we provide three arguments
				else if( args.Length == 3 )
				{
					string panelname = args [ 1 ];
					string panelreference = args [ 2 ];
		
					// The format puts the second parameter first. For example, "Show Game.UI
					// Inventory" looks up "Inventory_Game.UI".
					string fullPanelName = string.Format( "{1}_{0}", panelname, panelreference );

					AbstractNamedPanel abstractPanel = Game.Find<AbstractNamedPanel>( fullPanelName );
					if( abstractPanel != null )
					{
						abstractPanel.SetEnabled( true );
					}
					else
					{
						// On a miss with three tokens, every known panel name is listed rather
						// than a single closest match.
						Log.Error( "Macro", "No Panel named '" + fullPanelName  + "' found panels:\n" + String.Join( "\n", NamedUtils.GetNames( Game.FindAll<AbstractNamedPanel>() ) ) );
					}
				}
				else
				{
					Log.Error( "Macro", "SHOW macro does not have the correct parameter length (expected 2-3) but got: " + String.Join( ", ", args ) );
				}
			}

			/// <summary>
			/// Same name rules as Show but disables the panel. A miss with three tokens reports the
			/// closest match instead of the full list.
			/// </summary>
			public static void Hide( string[] args )
			{
				//NOTE: Macro = Hide MapPanel == two arguments
				//NOTE: Macro = Hide Game.UI Inventory == three arguments

				if( args.Length == 2 )
				{
					string panelname = args [ 1 ];

					AbstractNamedPanel abstractPanel = Game.Find<AbstractNamedPanel>( panelname );
					if( abstractPanel == null )
					{
						string closestMatch = RuleUtil.FindClosestMatch( panelname, NamedUtils.GetNames( Game.FindAll<AbstractNamedPanel>() ) );
						Log.Error( "Macro", "No Panel named '" + panelname + "' found, closest match is '" + closestMatch  + "'" );
						return;
					}

					abstractPanel.SetEnabled( false );
				}
				else if( args.Length == 3 )
				{
					string panelname = args[ 1 ];
					string panelreference = args[ 2 ];
		
					string fullPanelName = string.Format( "{1}_{0}", panelname, panelreference );

					AbstractNamedPanel abstractPanel = Game.Find<AbstractNamedPanel>( fullPanelName );
					if( abstractPanel != null )
					{
						abstractPanel.SetEnabled( false );
					}
					else
					{
						var closestMatch = RuleUtil.FindClosestMatch( fullPanelName, NamedUtils.GetNames( Game.FindAll<AbstractNamedPanel>() ) );
						Log.Error( "Macro", "No Panel named '" + fullPanelName  + "' found, closest match is '" + closestMatch + "'" );
					}
				}
				else Log.Error( "Macro", "SHOW macro does not have the correct parameter length (expected 2-3) but got: " + String.Join( ", ", args ) );
			}

			public static void Toggle( string[] args )
			{
				string panelname = args [ 1 ];
				
				// There is no null check, so an unknown panel name throws on the call's
				// dereference.
				AbstractNamedPanel abstractPanel = Game.Find<AbstractNamedPanel>( panelname );
				
				// Flips the panel's current enabled state, so running the macro twice returns the
				// panel to where it started.
				abstractPanel.ToggleEnabled();
			}
		}

		public static class Util
		{
			/// <summary>
			/// Inside Util the method named Log hides the Log type, so every call below needs the
			/// full PRIBEVAN.Log name. "warn" and "warning" both log a warning, "info" is accepted
			/// and ignored, and any other type is logged as an error.
			/// </summary>
			public static void Log( string[] args )
			{
				var type = args [ 1 ].ToLower();
				switch( type )
				{
					case "warn":
						PRIBEVAN.Log.Warn( "Macro", args[ 2 ] );
						break;
					case "warning":
						PRIBEVAN.Log.Warn( "Macro", args[ 2 ] );
						break;
					case "error":
						PRIBEVAN.Log.Error( "Macro", args[ 2 ] );
						break;
					case "info":
						break;
					default:
						PRIBEVAN.Log.Error( "Macro", "Dialogue Log macro does not implement a case for the logging type: "+type );
						break;
				}
			}
		}

		public static class Spawn
		{
			/// <summary>
			/// args[1] is tried first as a GameItem name, then as a navigation name, and otherwise
			/// as a spawnable placement name. A name that matches more than one category is handled
			/// by the first match.
			/// </summary>
			public static void DespawnItem( string[] args )
			{
				if( GameRules<MyChildRules>.Contains<GameItem>( args [ 1 ] ) )
				{
					//Named Gameitem
					SpawnGameItemUtility.DespawnItemByGameItemName( args [ 1 ] );
				}
				else if( GameRules<MyChildRules>.Contains<INavigation>( args [ 1 ] ) )
				{
					//Named Room Navigation
					SpawnGameItemUtility.DespawnItemByNavigation( args [ 1 ] );
				}
				else
				{
					//Fallback, put on bottom to ensure easy access to warning of whats changed
					SpawnGameItemUtility.DespawnItemBySpawnablePlacementName( args [ 1 ] );
				}
			}

			/// <summary>
			/// Spawns an item using a room navigation name as a way to find the spawn
			/// </summary>
			public static void SpawnItem( string[] args )
			{
				// args[1] must be a known GameItem. args[2] is passed to TrySpawnItem as the
				// location, which the summary above describes as a room navigation name.
				if( !GameRules<MyChildRules>.Contains<GameItem>( args [ 1 ] ) )
				{
					Log.Error( "Unable to parse param " + args[ 1 ] + " to GameItem" );
					return;
				}
				
				SpawnGameItemUtility.TrySpawnItem( args [ 1 ], args [ 2 ] );
			}

			public static void SpawnAnimal( string[] args )
			{
				// Ignores args and simply asks AnimalService to try spawning an animal.
				AnimalService.Instance.TrySpawnAnimal();
			}
		}

		public static class Live2D
		{
			/// <summary>
			/// Sets a model parameter: args[1] is the parameter id and args[2] a float value. Both
			/// are checked before the model is touched, and failures are logged as warnings rather
			/// than errors.
			/// </summary>
			public static void ParamDirectly( string[] args )
			{
				string paramID = args[1];
				float paramValue = 0.0f;
				if (!float.TryParse(args[2], out paramValue))
				{
					Log.Warn("Can't parse " + args[2] + " to float when trying to modify Live2D parameter " + paramID);
					return;
				}

				// The id must appear among the mapping dictionary's values, not its keys. For this
				// reason the raw parameter id is what the macro line must contain.
				if( !Live2DDictionaryMapping.Live2DParameterDictionary.ContainsValue( paramID ) )
				{
					Log.Warn( paramID +"is an invalid param name for modifying the Live2D character" );
					return;
				}

				Live2DManager.Instance.Live2DController.GetModel().UpdateParam( paramID, paramValue );
			}
		}
	}
}
