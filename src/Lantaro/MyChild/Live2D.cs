/*
 * Holds the string IDs of Live2D model parameters and numeric bounds for head angle and eye
 * values.
 */
using UnityEngine;
using UnityEngine.Playables;
using PRIBEVAN;

namespace Lantaro.MyChild
{
	/// <summary>
	/// Mud and body IDs use mixed casing, so they must match the model's parameter names exactly.
	/// </summary>
	public class Live2DParams
	{
		public const string HEAD_ANGLE_X = "PARAM_ANGLE_X";
		public const string HEAD_ANGLE_Y = "PARAM_ANGLE_Y";
		public const string HEAD_ANGLE_Z = "PARAM_ANGLE_Z";

		public const string EYE_LEFT_OPEN = "PARAM_EYE_L_OPEN";
		public const string EYE_LEFT_SMILE = "PARAM_EYE_L_SMILE";

		public const string EYE_RIGHT_OPEN = "PARAM_EYE_R_OPEN";
		public const string EYE_RIGHT_SMILE = "PARAM_EYE_R_SMILE";

		public const string MUD_FACE_LEFT = "PARAM_MUDLEFT";
		public const string MUD_FACE_RIGHT = "PARAM_MUDRIGHT";
		public const string MUD_FACE_FOREHEAD = "PARAM_MUDTOP";
		public const string MUD_BODY = "PARAM_MudBODY";
        public const string BODY_HIDE = "PARAM_hideBODY";
	}

	/// <summary>
	/// Eye openness goes up to 1.5, while eye smile is capped at 1.0. Both eyes use the same
	/// bounds.
	/// </summary>
	public class Live2DLimits
	{
		public const float HEAD_MIN_ANGLE = -30;
		public const float HEAD_MAX_ANGLE = 30;

		public const float EYE_LEFT_OPEN_MIN = 0;
		public const float EYE_LEFT_OPEN_MAX = 1.5f;

		public const float EYE_LEFT_SMILE_MIN = 0;
		public const float EYE_LEFT_SMILE_MAX = 1.0f;

		public const float EYE_RIGHT_OPEN_MIN = 0;
		public const float EYE_RIGHT_OPEN_MAX = 1.5f;

		public const float EYE_RIGHT_SMILE_MIN = 0;
		public const float EYE_RIGHT_SMILE_MAX = 1.0f;
    }
}
