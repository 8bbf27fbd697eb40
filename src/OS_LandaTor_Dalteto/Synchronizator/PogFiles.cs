
namespace OS_LandaTor_Dalteto.Synchronizator;

/// <summary>
/// Reads table definitions from the RES resource set. init must run before Do or TEST_PogFilesInfo,
/// which enumerate resourceSet.
/// </summary>
public static class PogFiles
{
	private static System.Resources.ResourceManager resourceManager;
	/// <summary>
	/// RES  - resource obsahující soubory - nastavení tabulek
	/// </summary>
	private static System.Resources.ResourceSet resourceSet;
	private static bool bInitDone = false;
	private static int iCount = 0;

	/// <summary>
	/// po zavolání načte soubory. závislost na projektu, v němž je umístěn
	/// </summary>
	public static void init()
	{
		resourceManager =
			new System.Resources.ResourceManager(typeof(EvraDor.Synchronizator.RES));
		// createIfNotExists and tryParents let a missing culture fall back to parent resources.
		resourceSet = resourceManager.GetResourceSet(
			System.Globalization.CultureInfo.CurrentUICulture, true, true);
		// Counts every resource entry, not only the "class_" ones that Do processes.
		foreach (System.Collections.DictionaryEntry entry in resourceSet)
		{
			iCount++;
		}
		bInitDone = true;
	}

	public static void GetTableType(string _tableName)
	{
	}

	/// <summary>
	/// vrací počet pog souborů v resource rsc.RES
	/// </summary>
	/// <returns></returns>
	public static int Count()
	{
		return iCount;
	}
	
	public static void TEST_PogFilesInfo()
	{
		foreach (System.Collections.DictionaryEntry entry in resourceSet)
		{
			string resourceKey = entry.Key.ToString();
			object resource = entry.Value;

			// Please note that everything in a resource file
			// is not always a string.  It may be a bitmap, an
			// icon, or any other kind of object.
		}
	}

	/// <summary>
	/// podle načtených souborů vytvoří potřebné tabulky a přidá je do PogTables, bude je případně i aktualizovat
	/// </summary>
	/// <exception cref="System.ArgumentException">-16: dva Pog objekty definuji stejnou tabulku</exception>
	/// <picpog>PogFiles_Do.png</picpog>
	internal static void Do(ref System.Collections.Generic.Dictionary<string, int> ExistujiciTabulky, ref BGWorkerStatus _bwStatus, ref int iChaged, ref PogTables _AllTables)
	{
		foreach (System.Collections.DictionaryEntry entry in resourceSet)
		{
			// Only keys containing "class_" describe tables, and the key minus that text names the
			// table.
			if (!entry.Key.ToString().Contains("class_"))
				continue;
			var resourceKey = entry.Key.ToString().Replace("class_", "");
			PogTableInfo pogtableinfo = new PogTableInfo(EvraDor.L.LC.getTable(resourceKey));
			POGFileInitParameters(pogtableinfo);
			_AllTables.POGTables.Add(pogtableinfo.Table, pogtableinfo);

			// The duplicate TableName check runs after the table has already been added to
			// _AllTables.
			if (!ExistujiciTabulky.ContainsKey(pogtableinfo.TableName))
			{
				ExistujiciTabulky.Add(pogtableinfo.TableName, 0);
			}
			else
			{
				ErrorCodes.RaiseExeption(-16, "Nektery z Pog objektu obsahuji definici stejne tabulky! " + pogtableinfo.TableName);
			}
		}
	}
	
	public static void Do()
	{
		
	}
	
	/// <summary>
	/// Adds the four sync columns at positions 0 to 3. A length of 32 matches the hex string
	/// StringToMD5 produces.
	/// </summary>
	public static void POGFileInitParameters(PogTableInfo _pogtableinfo)
	{
		// každá pog tabulka musí o4obsahovat id, isid, md5, ismd5
		// Sloupec počeví jiz existuje v databázi. POGFileInitParameters je funkce, která přidává sloupce, které nejdou zjistit v databázi
		_pogtableinfo.AddColumn("evidioid", "evidioid", 0, "varchar", "(32)", mSync.constiDBSync);
		_pogtableinfo.AddColumn("isid", "isid", 1, "varchar", "(255)", mSync.constiDBSync);
		_pogtableinfo.AddColumn("evidiomd5", "evidiomd5", 2, "varchar", "(32)", mSync.constiDBSync);
		_pogtableinfo.AddColumn("ismd5", "ismd5", 3, "varchar", "(32)", mSync.constiDBSync);
	}

	/// <summary>
	/// Tato funkce převezme definici Pog tabulky a naplní objekr _pog (vloženým objektem třídy PogTableInfo) definicemi z pog pole
	/// zároveň vloží Dličitý seznam do  PogCamelDictionary, který bude používat při funkci POGFileGetTableParameters jako "překladový slovník) - převod z odkaz_na_objekt na objeektID
	/// </summary>
	/// <param name="_pogtableinfo">Mudže převázt prázdný objekt tabulky, který dostane v parametru</param>
	/// <param name="_DBType">odkazuje se na konstanty v Constants.DBTypes</param>
	/// <param name="_obj">pole bitu z resource</param>
	public static void POGFileGetTableParameters(PogTableInfo _pogtableinfo, int _DBType, object _obj)
	{
		string sPogClassName = "class." + _pogtableinfo.TableName;
		try
		{
			string sPogFile = System.Text.Encoding.UTF8.GetString((byte[])_obj);

			var saPogLines = sPogFile.Split('*', System.StringSplitOptions.None);
			saPogLines = saPogLines[1].Split('\n', System.StringSplitOptions.None);
			if (System.Linq.Enumerable.Count(saPogLines) < 4)
			{
				ErrorCodes.RaiseExeption(-14, "Pog Soubor neni v ocekavanem formatu resource " + sPogClassName);
			}

			int iPos = saPogLines[3].IndexOf('`');
			int iPos2 = saPogLines[3].IndexOf(' ', (iPos + 1));
			// The length drops the closing backtick. In "CREATE TABLE `abc` (", iPos = 13 and
			// iPos2 = 18, giving Substring(14, 3) = "abc".
			string sTable = saPogLines[3].Substring((iPos + 1), (iPos2 - iPos - 2));

			System.Collections.Generic.Dictionary<string, string> POGNamesCamel = POGFileGetTableParameters_GetCamelNamesDictionary(ref _pogtableinfo, sPogFile);

			for (int i = 4; (i + 1) < System.Linq.Enumerable.Count(saPogLines); i++)
			{
				var sPogFilePartRow = saPogLines[i];
				if (sPogFilePartRow.Length <= 0)
					continue;
				var sPogFilePartOne = sPogFilePartRow.Split('\n')[0].Replace("\t", "").Replace("auto_increment", "");

				// Tabs are removed first, so the line must start with the backtick that opens the
				// column name.
				string sTablePogColumn = sPogFilePartOne.Substring(1, sPogFilePartOne.IndexOf('`', 1) - 1);

				string sTableDobColumn = "";

				int iColumnNumber = (i - 4);
				int iPosTypeStart = sPogFilePartOne.IndexOf(' ');
				int iPosTypeEnd = sPogFilePartOne.IndexOf(' ', (iPosTypeStart + 1));
				int iPosbracet = sPogFilePartOne.IndexOf('(', (iPosTypeStart + 1));
				int iPosbracetclose = sPogFilePartOne.IndexOf(')', (iPosTypeStart + 1));
				// A space inside brackets, as in "decimal(10, 2)", would end the type early, so
				// the type is extended past ')'.
				if (iPosbracet > iPosTypeStart && iPosbracet < iPosTypeEnd && iPosbracetclose > iPosTypeEnd)
					iPosTypeEnd = iPosbracetclose + 1;

				string sType = sPogFilePartOne.Substring((iPosTypeStart), (iPosTypeEnd - iPosTypeStart)).Trim();
				string sTypeSize = "";
				if (sType.Contains('('))
				{
					sTypeSize = sType.Substring(sType.IndexOf('('), sType.Length - sType.IndexOf('(')).Trim();
					sType = sType.Substring(0, sType.IndexOf('(')).Trim();
				}
				// Upper-case types outside the list are mapped. Unlisted types pass through
				// unchanged.
				if (!(sType == "INT" || sType == "int" || sType == "TEXT" || sType == "TINYINT" || sType == "DATE" || sType == "DATETIME"))
				{
					switch (sType)
					{
						case "TINYINT":
							sType = "int";
							break;
						case "SMALLINT":
							sType = "int";
							break;
						case "VARCHAR":
							sType = "TEXT";
							break;
						case "DECIMAL":
							sType = "TEXT";
							break;
					}
				}


				string sPogColumnCamel = POGFileGetTableParameters_GetCamelNametoColumn(sTablePogColumn, POGNamesCamel);
				_pogtableinfo.AddColumn(sPogColumnCamel, sTablePogColumn, iColumnNumber, sType, sTypeSize, _DBType);

				// For the IS database, a name longer than 4 characters with '_' at index 2 or 3
				// and ending in "id", such as "xy_userid", gets a single-column index named after
				// itself.
				if (_DBType.Equals(mSync.constiDBIS) && sTablePogColumn.Length > 4)
				{
					if (sTablePogColumn.Substring(2, 1) == "_" || sTablePogColumn.Substring(3, 1) == "_")
					{
						if (sTablePogColumn.Substring(sTablePogColumn.Length - 2, 2) == "id")
						{
							System.Collections.Generic.List<string> listColumnNames = new System.Collections.Generic.List<string>();
							listColumnNames.Add(sTablePogColumn);
							_pogtableinfo.AddIndex(sTablePogColumn, listColumnNames);
						}
					}
				}
			}
		}
		catch (System.Exception e)
		{
			ErrorCodes.RaiseExeption(-15, "Pog Soubor neni v ocekavanem formatu resource " + sPogClassName + " " + e.Message);
		}
	}

	/// <summary>
	/// Stará se o zkracování Pogových identifikátorů a jejich "překlad" na prefixové tabulky v lokální DB_Sqlite.dbi tabulce
	/// </summary>
	/// <picpog>PogFiles_POGFileGetTableParameters_GetCamelNamesDictionary.png</picpog>
	private static System.Collections.Generic.Dictionary<string, string> POGFileGetTableParameters_GetCamelNamesDictionary(ref PogTableInfo _PogTableInfo, System.String sFile)
	{
		System.Collections.Generic.Dictionary<string, string> POGColumnCamelNames = new System.Collections.Generic.Dictionary<string, string>();
		int indexstartpole = sFile.IndexOf("public $pog_attribute_type = array(");
		int indexstop = sFile.IndexOf("public $pog_query;");
		sFile = sFile.Substring(indexstartpole, (indexstop - indexstartpole));
		var saFileLines = sFile.Split('\n');
		for (int i = 0; i < saFileLines.Length; i++)
		{
			if (saFileLines[i].Contains("'db_attributes'"))
			{
				bool bObsahujeHasMany = saFileLines[i].Contains("HASMANY");
				int iPos = saFileLines[i].IndexOf('"');
				int iPos2 = saFileLines[i].IndexOf('"', (iPos + 1));
				string sColumnCamel = saFileLines[i].Substring((iPos + 1), (iPos2 - iPos - 1));
				if (bObsahujeHasMany == false)
				{
					if (POGColumnCamelNames.ContainsKey(sColumnCamel.ToLower()) == false)
					{
						POGColumnCamelNames.Add(sColumnCamel.ToLower(), sColumnCamel); //uzbudtné
					}
					else
					{
						ErrorCodes.RaiseExeption(-23, "Pokus pridat jmeno sloupce pro POG objekt, ktere jiz existuje");
					}
				}
			}
		}
		return POGColumnCamelNames;
	}

	/// <summary>
	/// "překládá" název sloupce ploky datové tabulky pomoci camel case varianty anotace nad objektem
	/// Tato funkce předpokládá, že dva hodnoty sColumn a  POGColumnCamelNames[sColumn] jsou TABLE_ + substring (2,n) nad touto hodnotou = tů každá říkat to samé
	/// chcipla na HELPLIST, protože v práci máme helplist_fotodokumenty
	/// </summary>
	private static System.String POGFileGetTableParameters_GetCamelNametoColumn(System.String sColumn, System.Collections.Generic.Dictionary<string, string> PogNamesCamel)
	{
		System.String sCamelColumnPog = "";
		if (PogNamesCamel.ContainsKey(sColumn))
		{
			sCamelColumnPog = PogNamesCamel[sColumn];
		}
		else if (PogNamesCamel.ContainsKey(sColumn + "id"))
		{
			sCamelColumnPog = PogNamesCamel[sColumn + "id"];
		}
		else if (sColumn.Length > 5)
		{
			if (sColumn.Substring(3, 1) == "_" || sColumn.Substring(2, 1) == "_")
			{
				if (sColumn.Substring(sColumn.Length - 2, 2) == "id")
				{
					if (PogNamesCamel.ContainsKey(sColumn.Substring(0, sColumn.Length - 2)))
					{
						sCamelColumnPog = PogNamesCamel[sColumn.Substring(0, sColumn.Length - 2)];
					}
				}
			}
		}
		if (sCamelColumnPog.Length == 0)
		{
			ErrorCodes.RaiseExeption(-24, "Neporadilo se nalezt Camel nazev Pog sloupce pro sloupec " + sColumn);
		}
		return sCamelColumnPog;
	}
}
