/*
 * Result record of one plugin import: outcome code, error code, source path, name and outcome
 * text, all settable.
 */
namespace PluginsManager
{
	public enum ePluginImportedItemCode
	{
		/// <summary>
		/// Both enums start at 1, so a default value of 0 matches no member.
		/// </summary>
		code_import_success = 1,
		code_import_partial = 2,
		code_import_failed = 3,
	};

	public enum ePluginImportedItemError
	{
		err_success = 1,
		err_file_not_found = 2,
		err_unknown_file_type = 3,
		err_corrupted_aplp = 4,
		err_failed_to_load = 5,
		err_failed_create_aplp_folder = 6,
		err_unknown = 7,
	};

	public interface IPluginImportedItem
	{
		ePluginImportedItemCode OutcomeCode { get; set; }
		ePluginImportedItemError ErrCode { get; set; }
		string SourcePath { get; set; }
		string Name { get; set; }
		string Outcome { get; set; }
	};
};
