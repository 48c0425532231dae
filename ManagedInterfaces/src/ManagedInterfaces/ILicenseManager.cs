using System;

using System.Collections.Generic;
using System.Linq;

namespace ManagedInterfaces
{
	public interface ILicenseManager
	{
		string CurrentLicenseKey { get; }

		void getLicensesInfo(out int count, out int maxRegType);

		/// <summary>
		/// The active view and the preferred view are separate values and may differ.
		/// </summary>
		TormeraViewType getActiveTormeraView();
		TormeraViewType getPreferredTormeraView();

		void openEditLicenseDlg(LicenseEditDialogParams dialogParams);
		/// <summary>
		/// Takes an index into the license list, so it must match the order the caller read the
		/// list in.
		/// </summary>
		void removeLicense(int serialNumberIndex);

    	List<LicenseData> getLicensesDisplayList();

    	/// license details for software update and ga stuff -> don't display this to user
    	List<LicenseDetailedInfo> getLicensesDetailedListSorted();

		void RegisterLicense(string license);
		bool IsLicenseContainingAbo();
		/// <summary>
		/// newView is an int, not the TormeraViewType that the view getters return.
		/// </summary>
		void ChangeViewFromBuyNowDialog(int newView, bool restartApp);

		/// <summary>
		/// Each entry pairs a product with its registration type.
		/// </summary>
		List<Tuple<TormeraProductId, TormeraRegistrationType>> getLicensedProducts();

		// better not use these feature availability mechanisms detaching it from the license manager
		// there is the class FeaturesValidator that handles this
		bool IsDemoLicense();
		bool IsStandard();

		bool IsGenericPremiumLicense();
	}
}
