// String constants: the keys and localization ids that other files also spell as literals.
public static class statics
{
	public static class STR
	{
		// PlayerPrefs/Prefs keys (see lobby.cs, poshop.cs, PrepareCardPositions.cs, fields_card.cs, settingsMainMenu.cs)
		public const string type_skin = "type_skin";
		public const string num_skin = "num_skin";
		public const string num_base = "num_base";
		public const string active_pattern = "active_pattern";
		public const string field_selected = "field_selected";
		public const string pos_selected = "pos_selected";
		public const string isSavePos = "isSavePos";
		// formation keys: pos_ + n + "_" + X + "_" + piece
		public const string pos_ = "pos_";
		public const string X = "X";
		public const string Y = "Y";

		// localization ids (loc.get)
		public const string id_minichamp_start = "id_minichamp_start";
		public const string id_minichamp_semi = "id_minichamp_semi";
		public const string id_minichamp_final = "id_minichamp_final";
	}
}
