// Stand-in for Welririx.Core.Business: business components find their codes in the site's App_Data code tables.
using System.IO;
using System.Web.Hosting;
using Welririx.Core;


namespace Welririx.Core.Business
{
	/// <summary>
	/// A business component loaded by its code.
	/// </summary>
	public interface IBusinessComponent
	{
		string Code { get; set; }
		Result LoadByKey();
	}

	/// <summary>
	/// Base of the business components: the code table is App_Data/{type name}.txt, one code a line.
	/// </summary>
	public abstract class BusinessComponent : IBusinessComponent
	{
		public string Code { get; set; }

		/// <summary>
		/// Finds Code in the component's code table; not found gives "no data found".
		/// </summary>
		public Result LoadByKey()
		{
			foreach (string sCode in File.ReadAllLines(HostingEnvironment.MapPath("~/App_Data/" + GetType().Name + ".txt")))
			{
				if (sCode.Trim() == Code)
				{
					return Result.Success;
				}
			}
			return Result.NoDataFound;
		}
	}
}
