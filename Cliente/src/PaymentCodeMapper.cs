/*
 * Converts payment values between numeric codes and strings: an operation, option and mode triple
 * becomes a numeric transaction code, small integers become fixed strings, and string codes are
 * translated in both directions. Each string lookup follows one pattern. The input goes to
 * CommandHasher.bv, and that result selects a case. The input is then compared for exact equality
 * with the string StringDecoder.dt returns for that case, and only on a match is the paired string
 * returned. TranslateTransactionCode and TranslateResultCode mostly hold the same string pairs in
 * opposite directions, and MapDisplayText keeps a forward and a reverse table chosen by a flag. No
 * method keeps state, so calls can come in any order; only TranslateTransactionCode and
 * FormatFileIntegerField write to LogQuadaNexClient.
 */
using GALMEZA.Cliente.Arquivos;

/// <summary>
/// Has no fields and every method is static, so one call's result never depends on an earlier call.
/// </summary>
internal sealed class PaymentCodeMapper
{
	/// <summary>
	/// Does nothing; instances carry no data, and the static methods are used without one.
	/// </summary>
	public PaymentCodeMapper()
	{
	}

	/// <summary>
	/// Chooses a numeric code by switching first on operation, then on mode, then on option, so
	/// option only matters for operations 1, 50 and 51 in modes 1 and 2. For example, operation 50,
	/// mode 2, option 4 gives 21, while operation 50, mode 7 gives 30 whatever the option.
	/// </summary>
	public static int ResolveTransactionCode(int operation, int option, int mode)
	{
		// Starts at 0, which is the result for every operation not listed below and for operations
		// 2 and 52 when mode is not 1.
		int code = 0;
		switch (operation)
		{
			case 1:
			case 50:
			case 51:
			{
				// In mode 1, options 1, 2 and 3 give 10, 12 and 11, so the numbers do not follow
				// option order; any other option, including 0 or a negative, gives 99.
				if (mode == 1)
				{
					switch (option)
					{
						case 1:
						{
							code = 10;
							break;
						}
						case 2:
						{
							code = 12;
							break;
						}
						case 3:
						{
							code = 11;
							break;
						}
						default:
						{
							code = 99;
							break;
						}
					}
				}
				else if (mode == 2)
				{
					// In mode 2, options 1 to 5 give 20, 40, 22, 21 and 24, and anything else
					// gives 99, the same out-of-range value as in mode 1.
					switch (option)
					{
						case 1:
						{
							code = 20;
							break;
						}
						case 2:
						{
							code = 40;
							break;
						}
						case 3:
						{
							code = 22;
							break;
						}
						case 4:
						{
							code = 21;
							break;
						}
						case 5:
						{
							code = 24;
							break;
						}
						default:
						{
							code = 99;
							break;
						}
					}
				}
				else if (mode != 3)
				{
					// Reached for any mode other than 1, 2 or 3, including 0 and negatives; option
					// is not consulted.
					code = 30;
				}
				else
				{
					// Only mode 3 reaches here, and it gives 60 regardless of option.
					code = 60;
				}
				break;
			}
			case 2:
			case 52:
			{
				// Operations 2 and 52 only set a code in mode 1; other modes leave code at 0 and
				// fall through to the return.
				if (mode == 1)
				{
					code = 13;
				}
				break;
			}
			case 3:
			{
				// Operations 3, 4 and 5 map to fixed codes and ignore both option and mode.
				code = 41;
				break;
			}
			case 4:
			{
				code = 70;
				break;
			}
			case 5:
			{
				code = 71;
				break;
			}
			case 48:
			{
				// Operation 48 gives 1 whatever option and mode are.
				code = 1;
				break;
			}
			case 49:
			{
				// Operation 49 gives 0, the same value an unlisted operation returns, so a caller
				// cannot tell the two apart from the result.
				code = 0;
				break;
			}
		}
		return code;
	}

	/// <summary>
	/// Returns one of three strings. Exactly 840 and exactly 978 each have their own string, and
	/// every other value, including 0 and negatives, gets the fallback.
	/// </summary>
	public static string GetCurrencyName(int currencyCode)
	{
		string str;
		int num = currencyCode;
		if (num == 840)
		{
			str = StringDecoder.dt(-476437968);
		}
		else if (num != 978)
		{
			// Every code other than 840 and 978 lands here. The key used is the same one
			// FormatInstallmentCount returns for its unmatched values.
			str = StringDecoder.dt(-476437976);
		}
		else
		{
			str = StringDecoder.dt(-476437960);
		}
		return str;
	}

	/// <summary>
	/// Returns one of three strings for values 0, 1 and 2. Any other value gets the same string as
	/// 0.
	/// </summary>
	public static string GetOperationTypeName(int operationType)
	{
		switch (operationType)
		{
			case 0:
			{
				return StringDecoder.dt(-476438016);
			}
			case 1:
			{
				return StringDecoder.dt(-476438006);
			}
			case 2:
			{
				return StringDecoder.dt(-476437988);
			}
			default:
			{
				// Uses the same key as case 0, so out-of-range values look exactly like operation
				// type 0 to the caller.
				return StringDecoder.dt(-476438016);
			}
		}
	}

	/// <summary>
	/// Translates a string code into its paired string and logs the input first. Results come from
	/// a fixed table. An unknown code, or one whose bv value matches a case but whose text does
	/// not, yields string.Empty rather than the input.
	/// </summary>
	public static string TranslateTransactionCode(string code)
	{
		// Logging runs before the lookup, so every call is recorded, including calls whose code is
		// not in the table.
		LogQuadaNexClient.LogTransac(StringDecoder.dt(-476437786), string.Format(StringDecoder.dt(-476437766), code));
		// The switch below is selected by this value. A new entry is only reachable if its case
		// label equals what bv returns for the new code string.
		uint hash = CommandHasher.bv(code);
		switch (hash)
		{
			// Matching the label alone is not enough: the exact comparison guards against a
			// different string that yields the same bv value. Such a string returns string.Empty
			// here at once instead of trying other cases.
			case 1303676208u:
			{
				if (code == StringDecoder.dt(-476434677))
				{
					return StringDecoder.dt(-476435569);
				}
				return string.Empty;
			}
			case 1320453827u:
			{
				if (code == StringDecoder.dt(-476434659))
				{
					return StringDecoder.dt(-476435867);
				}
				return string.Empty;
			}
			case 1321292470u:
			{
				if (code == StringDecoder.dt(-476438019))
				{
					return StringDecoder.dt(-476435192);
				}
				return string.Empty;
			}
			case 1337231446u:
			{
				if (code == StringDecoder.dt(-476434625))
				{
					return StringDecoder.dt(-476435541);
				}
				return string.Empty;
			}
			case 1354009065u:
			{
				if (code == StringDecoder.dt(-476434687))
				{
					return StringDecoder.dt(-476435521);
				}
				return string.Empty;
			}
			case 1354156160u:
			{
				if (code == StringDecoder.dt(-476434611))
				{
					return StringDecoder.dt(-476435473);
				}
				return string.Empty;
			}
			case 1354847708u:
			{
				if (code == StringDecoder.dt(-476438071))
				{
					return StringDecoder.dt(-476435169);
				}
				return string.Empty;
			}
			case 1370786684u:
			{
				if (code == StringDecoder.dt(-476434445))
				{
					return StringDecoder.dt(-476435901);
				}
				return string.Empty;
			}
			case 1370933779u:
			{
				if (code == StringDecoder.dt(-476434565))
				{
					return StringDecoder.dt(-476435483);
				}
				return string.Empty;
			}
			case 1371625327u:
			{
				if (code == StringDecoder.dt(-476438073))
				{
					return StringDecoder.dt(-476434819);
				}
				return string.Empty;
			}
			case 1387564303u:
			{
				if (code == StringDecoder.dt(-476434491))
				{
					return StringDecoder.dt(-476435883);
				}
				return string.Empty;
			}
			case 1387711398u:
			{
				if (code == StringDecoder.dt(-476434599))
				{
					return StringDecoder.dt(-476435518);
				}
				return string.Empty;
			}
			case 1388402946u:
			{
				if (code == StringDecoder.dt(-476438107))
				{
					return StringDecoder.dt(-476434958);
				}
				return string.Empty;
			}
			case 1388697136u:
			{
				if (code == StringDecoder.dt(-476438047))
				{
					return StringDecoder.dt(-476435147);
				}
				return string.Empty;
			}
			case 1404341922u:
			{
				if (code == StringDecoder.dt(-476434457))
				{
					return StringDecoder.dt(-476435863);
				}
				return string.Empty;
			}
			case 1404489017u:
			{
				if (code == StringDecoder.dt(-476434601))
				{
					return StringDecoder.dt(-476435459);
				}
				return string.Empty;
			}
			case 1405180565u:
			{
				if (code == StringDecoder.dt(-476438061))
				{
					return StringDecoder.dt(-476434974);
				}
				return string.Empty;
			}
			case 1405474755u:
			{
				if (code == StringDecoder.dt(-476438241))
				{
					return StringDecoder.dt(-476435167);
				}
				return string.Empty;
			}
			case 1421119541u:
			{
				if (code == StringDecoder.dt(-476434455))
				{
					return StringDecoder.dt(-476435841);
				}
				return string.Empty;
			}
			case 1421266636u:
			{
				if (code == StringDecoder.dt(-476434587))
				{
					return StringDecoder.dt(-476435672);
				}
				return string.Empty;
			}
			case 1421958184u:
			{
				if (code == StringDecoder.dt(-476438095))
				{
					return StringDecoder.dt(-476434993);
				}
				return string.Empty;
			}
			case 1422252374u:
			{
				if (code == StringDecoder.dt(-476438251))
				{
					return StringDecoder.dt(-476435117);
				}
				return string.Empty;
			}
			case 1438044255u:
			{
				if (code == StringDecoder.dt(-476438381))
				{
					return StringDecoder.dt(-476435629);
				}
				return string.Empty;
			}
			case 1438735803u:
			{
				if (code == StringDecoder.dt(-476438097))
				{
					return StringDecoder.dt(-476435003);
				}
				return string.Empty;
			}
			case 1454821874u:
			{
				if (code == StringDecoder.dt(-476434575))
				{
					return StringDecoder.dt(-476435691);
				}
				return string.Empty;
			}
			case 1455807612u:
			{
				if (code == StringDecoder.dt(-476438269))
				{
					return StringDecoder.dt(-476435122);
				}
				return string.Empty;
			}
			case 1471452398u:
			{
				if (code == StringDecoder.dt(-476434481))
				{
					return StringDecoder.dt(-476435878);
				}
				return string.Empty;
			}
			case 1471599493u:
			{
				if (code == StringDecoder.dt(-476434577))
				{
					return StringDecoder.dt(-476435653);
				}
				return string.Empty;
			}
			case 1472585231u:
			{
				if (code == StringDecoder.dt(-476438215))
				{
					return StringDecoder.dt(-476435083);
				}
				return string.Empty;
			}
			case 1472732326u:
			{
				if (code == StringDecoder.dt(-476438191))
				{
					return StringDecoder.dt(-476434764);
				}
				return string.Empty;
			}
			case 1488230017u:
			{
				if (code == StringDecoder.dt(-476434479))
				{
					return StringDecoder.dt(-476435924);
				}
				return string.Empty;
			}
			case 1489362850u:
			{
				if (code == StringDecoder.dt(-476438217))
				{
					return StringDecoder.dt(-476434790);
				}
				return string.Empty;
			}
			case 1489509945u:
			{
				if (code == StringDecoder.dt(-476438181))
				{
					return StringDecoder.dt(-476434815);
				}
				return string.Empty;
			}
			case 1506140469u:
			{
				if (code == StringDecoder.dt(-476438227))
				{
					return StringDecoder.dt(-476434794);
				}
				return string.Empty;
			}
			case 1555487588u:
			{
				if (code == StringDecoder.dt(-476434635))
				{
					return StringDecoder.dt(-476435545);
				}
				return string.Empty;
			}
			case 1572265207u:
			{
				if (code == StringDecoder.dt(-476434653))
				{
					return StringDecoder.dt(-476435504);
				}
				return string.Empty;
			}
			case 1573398040u:
			{
				if (code == StringDecoder.dt(-476437859))
				{
					return StringDecoder.dt(-476434928);
				}
				return string.Empty;
			}
			case 1590175659u:
			{
				if (code == StringDecoder.dt(-476438169))
				{
					return StringDecoder.dt(-476434718);
				}
				return string.Empty;
			}
			case 1623730897u:
			{
				if (code == StringDecoder.dt(-476437877))
				{
					return StringDecoder.dt(-476434942);
				}
				return string.Empty;
			}
			case 1640361421u:
			{
				if (code == StringDecoder.dt(-476438037))
				{
					return StringDecoder.dt(-476435142);
				}
				return string.Empty;
			}
			case 1640508516u:
			{
				if (code == StringDecoder.dt(-476438203))
				{
					return StringDecoder.dt(-476434733);
				}
				return string.Empty;
			}
			case 1657286135u:
			{
				if (code == StringDecoder.dt(-476438193))
				{
					return StringDecoder.dt(-476434783);
				}
				return string.Empty;
			}
			case 1664339536u:
			{
				if (code == StringDecoder.dt(-476434557))
				{
					return StringDecoder.dt(-476435721);
				}
				return string.Empty;
			}
			case 1674063754u:
			{
				if (code == StringDecoder.dt(-476438167))
				{
					return StringDecoder.dt(-476434691);
				}
				return string.Empty;
			}
			// This case produces StringDecoder.dt(-476435167), the same output as case 1405474755.
			// So two input codes share one result here, and TranslateResultCode can only send that
			// result back to one of them.
			case 1681117155u:
			{
				if (code == StringDecoder.dt(-476434539))
				{
					return StringDecoder.dt(-476435167);
				}
				return string.Empty;
			}
			case 1690841373u:
			{
				if (code == StringDecoder.dt(-476438157))
				{
					return StringDecoder.dt(-476434752);
				}
				return string.Empty;
			}
			case 1697894774u:
			{
				if (code == StringDecoder.dt(-476434529))
				{
					return StringDecoder.dt(-476434718);
				}
				return string.Empty;
			}
			case 1714672393u:
			{
				if (code == StringDecoder.dt(-476434847))
				{
					return StringDecoder.dt(-476435717);
				}
				return string.Empty;
			}
			case 1731450012u:
			{
				if (code == StringDecoder.dt(-476434469))
				{
					return StringDecoder.dt(-476435917);
				}
				return string.Empty;
			}
			case 1748227631u:
			{
				if (code == StringDecoder.dt(-476434515))
				{
					return StringDecoder.dt(-476435964);
				}
				return string.Empty;
			}
			case 1765005250u:
			{
				if (code == StringDecoder.dt(-476434505))
				{
					return StringDecoder.dt(-476435945);
				}
				return string.Empty;
			}
			case 1781782869u:
			{
				if (code == StringDecoder.dt(-476434503))
				{
					return StringDecoder.dt(-476435743);
				}
				return string.Empty;
			}
			case 1865670964u:
			{
				if (code == StringDecoder.dt(-476434837))
				{
					return StringDecoder.dt(-476435761);
				}
				return string.Empty;
			}
			case 3552171344u:
			{
				if (code == StringDecoder.dt(-476438393))
				{
					return StringDecoder.dt(-476435597);
				}
				return string.Empty;
			}
			case 3568948963u:
			{
				if (code == StringDecoder.dt(-476438391))
				{
					return StringDecoder.dt(-476435646);
				}
				return string.Empty;
			}
			case 3636206534u:
			{
				if (code == StringDecoder.dt(-476438291))
				{
					return StringDecoder.dt(-476435225);
				}
				return string.Empty;
			}
			case 3652984153u:
			{
				if (code == StringDecoder.dt(-476438501))
				{
					return StringDecoder.dt(-476435440);
				}
				return string.Empty;
			}
			case 3686392296u:
			{
				if (code == StringDecoder.dt(-476438281))
				{
					return StringDecoder.dt(-476435216);
				}
				return string.Empty;
			}
			case 3703169915u:
			{
				if (code == StringDecoder.dt(-476438279))
				{
					return StringDecoder.dt(-476435260);
				}
				return string.Empty;
			}
			case 3704302748u:
			{
				if (code == StringDecoder.dt(-476437887))
				{
					return StringDecoder.dt(-476434883);
				}
				return string.Empty;
			}
			case 3719947534u:
			{
				if (code == StringDecoder.dt(-476438333))
				{
					return StringDecoder.dt(-476435243);
				}
				return string.Empty;
			}
			case 3721080367u:
			{
				if (code == StringDecoder.dt(-476437825))
				{
					return StringDecoder.dt(-476434897);
				}
				return string.Empty;
			}
			case 3736725153u:
			{
				if (code == StringDecoder.dt(-476438315))
				{
					return StringDecoder.dt(-476435239);
				}
				return string.Empty;
			}
			case 3736872248u:
			{
				if (code == StringDecoder.dt(-476438487))
				{
					return StringDecoder.dt(-476435367);
				}
				return string.Empty;
			}
			case 3753502772u:
			{
				if (code == StringDecoder.dt(-476438305))
				{
					return StringDecoder.dt(-476435276);
				}
				return string.Empty;
			}
			case 3753649867u:
			{
				if (code == StringDecoder.dt(-476438489))
				{
					return StringDecoder.dt(-476435369);
				}
				return string.Empty;
			}
			case 3753796962u:
			{
				if (code == StringDecoder.dt(-476438401))
				{
					return StringDecoder.dt(-476435356);
				}
				return string.Empty;
			}
			case 3770280391u:
			{
				if (code == StringDecoder.dt(-476438367))
				{
					return StringDecoder.dt(-476435328);
				}
				return string.Empty;
			}
			case 3770427486u:
			{
				if (code == StringDecoder.dt(-476438435))
				{
					return StringDecoder.dt(-476435391);
				}
				return string.Empty;
			}
			case 3770574581u:
			{
				if (code == StringDecoder.dt(-476438463))
				{
					return StringDecoder.dt(-476435349);
				}
				return string.Empty;
			}
			case 3787058010u:
			{
				if (code == StringDecoder.dt(-476438357))
				{
					return StringDecoder.dt(-476435309);
				}
				return string.Empty;
			}
			case 3787205105u:
			{
				if (code == StringDecoder.dt(-476438453))
				{
					return StringDecoder.dt(-476435331);
				}
				return string.Empty;
			}
			case 3787352200u:
			{
				if (code == StringDecoder.dt(-476438429))
				{
					return StringDecoder.dt(-476435049);
				}
				return string.Empty;
			}
			case 3788190843u:
			{
				if (code == StringDecoder.dt(-476437853))
				{
					return StringDecoder.dt(-476434870);
				}
				return string.Empty;
			}
			case 3803835629u:
			{
				if (code == StringDecoder.dt(-476438339))
				{
					return StringDecoder.dt(-476435616);
				}
				return string.Empty;
			}
			case 3803982724u:
			{
				if (code == StringDecoder.dt(-476438511))
				{
					return StringDecoder.dt(-476435456);
				}
				return string.Empty;
			}
			case 3804129819u:
			{
				if (code == StringDecoder.dt(-476438411))
				{
					return StringDecoder.dt(-476434870);
				}
				return string.Empty;
			}
			case 3820760343u:
			{
				if (code == StringDecoder.dt(-476438513))
				{
					return StringDecoder.dt(-476435405);
				}
				return string.Empty;
			}
			case 3820907438u:
			{
				if (code == StringDecoder.dt(-476438119))
				{
					return StringDecoder.dt(-476435065);
				}
				return string.Empty;
			}
			case 3821746081u:
			{
				if (code == StringDecoder.dt(-476437835))
				{
					return StringDecoder.dt(-476434849);
				}
				return string.Empty;
			}
			case 3837537962u:
			{
				if (code == StringDecoder.dt(-476438523))
				{
					return StringDecoder.dt(-476435415);
				}
				return string.Empty;
			}
			case 3838523700u:
			{
				if (code == StringDecoder.dt(-476437799))
				{
					return StringDecoder.dt(-476434879);
				}
				return string.Empty;
			}
			case 3854315581u:
			{
				if (code == StringDecoder.dt(-476438477))
				{
					return StringDecoder.dt(-476434783);
				}
				return string.Empty;
			}
			case 3854462676u:
			{
				if (code == StringDecoder.dt(-476438131))
				{
					return StringDecoder.dt(-476434879);
				}
				return string.Empty;
			}
			case 3855301319u:
			{
				if (code == StringDecoder.dt(-476437801))
				{
					return StringDecoder.dt(-476434819);
				}
				return string.Empty;
			}
			case 3871240295u:
			{
				if (code == StringDecoder.dt(-476438121))
				{
					return StringDecoder.dt(-476435020);
				}
				return string.Empty;
			}
			case 3888017914u:
			{
				if (code == StringDecoder.dt(-476438085))
				{
					return StringDecoder.dt(-476435036);
				}
				return string.Empty;
			}
		}
		// Reached when no case label equals the bv value, so an unknown code gives string.Empty,
		// the same as a label match with a text mismatch.
		return string.Empty;
	}

	/// <summary>
	/// Mostly the reverse of TranslateTransactionCode. For example, that method turns
	/// StringDecoder.dt(-476434687) into StringDecoder.dt(-476435521), and this method turns the
	/// latter back into the former. Unlike the forward table, it neither logs nor returns
	/// string.Empty; every miss ends at a single fallback string.
	/// </summary>
	public static string TranslateResultCode(string code)
	{
		uint hash = CommandHasher.bv(code);
		switch (hash)
		{
			// Each case breaks instead of returning on a text mismatch, so that path also falls
			// through to the fallback at the end of the method.
			case 8400295u:
			{
				if (code == StringDecoder.dt(-476435521))
				{
					return StringDecoder.dt(-476434687);
				}
				break;
			}
			case 38095288u:
			{
				if (code == StringDecoder.dt(-476435473))
				{
					return StringDecoder.dt(-476434611);
				}
				break;
			}
			case 105413284u:
			{
				if (code == StringDecoder.dt(-476435065))
				{
					return StringDecoder.dt(-476438119);
				}
				break;
			}
			case 174581337u:
			{
				if (code == StringDecoder.dt(-476435309))
				{
					return StringDecoder.dt(-476438357);
				}
				break;
			}
			case 304352973u:
			{
				if (code == StringDecoder.dt(-476435867))
				{
					return StringDecoder.dt(-476434659);
				}
				break;
			}
			case 439911423u:
			{
				if (code == StringDecoder.dt(-476435883))
				{
					return StringDecoder.dt(-476434491);
				}
				break;
			}
			// Case label 478634519 for StringDecoder.dt(-476434870) is also used in
			// MapDisplayText's reverse table for the same key, as expected when both switch on bv
			// of the same text.
			case 478634519u:
			{
				if (code == StringDecoder.dt(-476434870))
				{
					return StringDecoder.dt(-476437853);
				}
				break;
			}
			case 497294575u:
			{
				if (code == StringDecoder.dt(-476435653))
				{
					return StringDecoder.dt(-476434577);
				}
				break;
			}
			case 516537224u:
			{
				if (code == StringDecoder.dt(-476435122))
				{
					return StringDecoder.dt(-476438269);
				}
				break;
			}
			case 656550536u:
			{
				if (code == StringDecoder.dt(-476434942))
				{
					return StringDecoder.dt(-476437877);
				}
				break;
			}
			case 669411100u:
			{
				if (code == StringDecoder.dt(-476435541))
				{
					return StringDecoder.dt(-476434625);
				}
				break;
			}
			case 784662980u:
			{
				if (code == StringDecoder.dt(-476435456))
				{
					return StringDecoder.dt(-476438511);
				}
				break;
			}
			case 791457943u:
			{
				if (code == StringDecoder.dt(-476435761))
				{
					return StringDecoder.dt(-476434837);
				}
				break;
			}
			case 794996516u:
			{
				if (code == StringDecoder.dt(-476435260))
				{
					return StringDecoder.dt(-476438279);
				}
				break;
			}
			case 840276025u:
			{
				if (code == StringDecoder.dt(-476435192))
				{
					return StringDecoder.dt(-476438019);
				}
				break;
			}
			case 842604498u:
			{
				if (code == StringDecoder.dt(-476434993))
				{
					return StringDecoder.dt(-476438095);
				}
				break;
			}
			case 857803882u:
			{
				if (code == StringDecoder.dt(-476435616))
				{
					return StringDecoder.dt(-476438339);
				}
				break;
			}
			case 865223219u:
			{
				if (code == StringDecoder.dt(-476435863))
				{
					return StringDecoder.dt(-476434457);
				}
				break;
			}
			case 926472251u:
			{
				if (code == StringDecoder.dt(-476434879))
				{
					return StringDecoder.dt(-476437799);
				}
				break;
			}
			case 949160484u:
			{
				if (code == StringDecoder.dt(-476434849))
				{
					return StringDecoder.dt(-476437835);
				}
				break;
			}
			case 1042575122u:
			{
				if (code == StringDecoder.dt(-476435717))
				{
					return StringDecoder.dt(-476434455);
				}
				break;
			}
			case 1227759484u:
			{
				if (code == StringDecoder.dt(-476435369))
				{
					return StringDecoder.dt(-476438489);
				}
				break;
			}
			case 1273873697u:
			{
				if (code == StringDecoder.dt(-476435646))
				{
					return StringDecoder.dt(-476438391);
				}
				break;
			}
			case 1294564279u:
			{
				if (code == StringDecoder.dt(-476435504))
				{
					return StringDecoder.dt(-476434653);
				}
				break;
			}
			case 1370786684u:
			{
				if (code == StringDecoder.dt(-476434445))
				{
					return StringDecoder.dt(-476435901);
				}
				break;
			}
			case 1412461622u:
			{
				if (code == StringDecoder.dt(-476435036))
				{
					return StringDecoder.dt(-476438085);
				}
				break;
			}
			case 1442995507u:
			{
				if (code == StringDecoder.dt(-476434752))
				{
					return StringDecoder.dt(-476438157);
				}
				break;
			}
			case 1547591142u:
			{
				if (code == StringDecoder.dt(-476435169))
				{
					return StringDecoder.dt(-476438071);
				}
				break;
			}
			case 1587463528u:
			{
				if (code == StringDecoder.dt(-476435483))
				{
					return StringDecoder.dt(-476434565);
				}
				break;
			}
			case 1589409101u:
			{
				if (code == StringDecoder.dt(-476434974))
				{
					return StringDecoder.dt(-476438061);
				}
				break;
			}
			case 1698345484u:
			{
				if (code == StringDecoder.dt(-476435629))
				{
					return StringDecoder.dt(-476438381);
				}
				break;
			}
			case 1710574844u:
			{
				if (code == StringDecoder.dt(-476435440))
				{
					return StringDecoder.dt(-476438501);
				}
				break;
			}
			case 1795481945u:
			{
				if (code == StringDecoder.dt(-476434958))
				{
					return StringDecoder.dt(-476438107);
				}
				break;
			}
			case 1860427752u:
			{
				if (code == StringDecoder.dt(-476435459))
				{
					return StringDecoder.dt(-476434601);
				}
				break;
			}
			case 1887631962u:
			{
				if (code == StringDecoder.dt(-476435331))
				{
					return StringDecoder.dt(-476438453);
				}
				break;
			}
			case 1928914861u:
			{
				if (code == StringDecoder.dt(-476434815))
				{
					return StringDecoder.dt(-476438181);
				}
				break;
			}
			case 1953547619u:
			{
				if (code == StringDecoder.dt(-476434718))
				{
					return StringDecoder.dt(-476438169);
				}
				break;
			}
			case 1953825239u:
			{
				if (code == StringDecoder.dt(-476435225))
				{
					return StringDecoder.dt(-476438291);
				}
				break;
			}
			case 2144591973u:
			{
				if (code == StringDecoder.dt(-476435924))
				{
					return StringDecoder.dt(-476434479);
				}
				break;
			}
			case 2146253629u:
			{
				if (code == StringDecoder.dt(-476434819))
				{
					return StringDecoder.dt(-476437801);
				}
				break;
			}
			case 2187555472u:
			{
				if (code == StringDecoder.dt(-476435545))
				{
					return StringDecoder.dt(-476434635);
				}
				break;
			}
			case 2201619118u:
			{
				if (code == StringDecoder.dt(-476435356))
				{
					return StringDecoder.dt(-476438401);
				}
				break;
			}
			case 2230492732u:
			{
				if (code == StringDecoder.dt(-476435391))
				{
					return StringDecoder.dt(-476438435);
				}
				break;
			}
			case 2297814481u:
			{
				if (code == StringDecoder.dt(-476434883))
				{
					return StringDecoder.dt(-476437887);
				}
				break;
			}
			// Where two forward codes share an output, only one is restored.
			// StringDecoder.dt(-476435167) comes back as StringDecoder.dt(-476438241), never as
			// StringDecoder.dt(-476434539), and StringDecoder.dt(-476434718) comes back as
			// StringDecoder.dt(-476438169).
			case 2311933737u:
			{
				if (code == StringDecoder.dt(-476435167))
				{
					return StringDecoder.dt(-476438241);
				}
				break;
			}
			case 2371098685u:
			{
				if (code == StringDecoder.dt(-476435117))
				{
					return StringDecoder.dt(-476438251);
				}
				break;
			}
			case 2490427906u:
			{
				if (code == StringDecoder.dt(-476435142))
				{
					return StringDecoder.dt(-476438037);
				}
				break;
			}
			case 2544771876u:
			{
				if (code == StringDecoder.dt(-476434928))
				{
					return StringDecoder.dt(-476437859);
				}
				break;
			}
			case 2562148406u:
			{
				if (code == StringDecoder.dt(-476435917))
				{
					return StringDecoder.dt(-476434469);
				}
				break;
			}
			case 2704472977u:
			{
				if (code == StringDecoder.dt(-476435367))
				{
					return StringDecoder.dt(-476438487);
				}
				break;
			}
			case 2721185095u:
			{
				if (code == StringDecoder.dt(-476435239))
				{
					return StringDecoder.dt(-476438315);
				}
				break;
			}
			case 2910581607u:
			{
				if (code == StringDecoder.dt(-476434790))
				{
					return StringDecoder.dt(-476438217);
				}
				break;
			}
			case 2941413184u:
			{
				if (code == StringDecoder.dt(-476435020))
				{
					return StringDecoder.dt(-476438121);
				}
				break;
			}
			case 3062700752u:
			{
				if (code == StringDecoder.dt(-476435964))
				{
					return StringDecoder.dt(-476434515);
				}
				break;
			}
			case 3104524890u:
			{
				if (code == StringDecoder.dt(-476435405))
				{
					return StringDecoder.dt(-476438513);
				}
				break;
			}
			case 3188062063u:
			{
				if (code == StringDecoder.dt(-476435415))
				{
					return StringDecoder.dt(-476438523);
				}
				break;
			}
			case 3206590924u:
			{
				if (code == StringDecoder.dt(-476435243))
				{
					return StringDecoder.dt(-476438333);
				}
				break;
			}
			case 3243697150u:
			{
				if (code == StringDecoder.dt(-476434794))
				{
					return StringDecoder.dt(-476438227);
				}
				break;
			}
			case 3265494948u:
			{
				if (code == StringDecoder.dt(-476435518))
				{
					return StringDecoder.dt(-476434599);
				}
				break;
			}
			case 3317379691u:
			{
				if (code == StringDecoder.dt(-476435049))
				{
					return StringDecoder.dt(-476438429);
				}
				break;
			}
			case 3461979641u:
			{
				if (code == StringDecoder.dt(-476434691))
				{
					return StringDecoder.dt(-476438167);
				}
				break;
			}
			case 3507042385u:
			{
				if (code == StringDecoder.dt(-476435569))
				{
					return StringDecoder.dt(-476434677);
				}
				break;
			}
			case 3539053127u:
			{
				if (code == StringDecoder.dt(-476435349))
				{
					return StringDecoder.dt(-476438463);
				}
				break;
			}
			case 3603519550u:
			{
				if (code == StringDecoder.dt(-476435945))
				{
					return StringDecoder.dt(-476434505);
				}
				break;
			}
			case 3654459803u:
			{
				if (code == StringDecoder.dt(-476435878))
				{
					return StringDecoder.dt(-476434481);
				}
				break;
			}
			case 3749833950u:
			{
				if (code == StringDecoder.dt(-476435003))
				{
					return StringDecoder.dt(-476438097);
				}
				break;
			}
			case 3823967963u:
			{
				if (code == StringDecoder.dt(-476434733))
				{
					return StringDecoder.dt(-476438203);
				}
				break;
			}
			case 3830590210u:
			{
				if (code == StringDecoder.dt(-476435083))
				{
					return StringDecoder.dt(-476438215);
				}
				break;
			}
			case 3900123018u:
			{
				if (code == StringDecoder.dt(-476434783))
				{
					return StringDecoder.dt(-476438193);
				}
				break;
			}
			case 3900426147u:
			{
				if (code == StringDecoder.dt(-476435147))
				{
					return StringDecoder.dt(-476438047);
				}
				break;
			}
			case 3953465568u:
			{
				if (code == StringDecoder.dt(-476435328))
				{
					return StringDecoder.dt(-476438367);
				}
				break;
			}
			case 3956020645u:
			{
				if (code == StringDecoder.dt(-476435743))
				{
					return StringDecoder.dt(-476434503);
				}
				break;
			}
			case 4009404585u:
			{
				if (code == StringDecoder.dt(-476435672))
				{
					return StringDecoder.dt(-476434587);
				}
				break;
			}
			case 4096380108u:
			{
				if (code == StringDecoder.dt(-476435216))
				{
					return StringDecoder.dt(-476438281);
				}
				break;
			}
			case 4181307782u:
			{
				if (code == StringDecoder.dt(-476435691))
				{
					return StringDecoder.dt(-476434575);
				}
				break;
			}
			case 4199455532u:
			{
				if (code == StringDecoder.dt(-476434897))
				{
					return StringDecoder.dt(-476437825);
				}
				break;
			}
			case 4237676477u:
			{
				if (code == StringDecoder.dt(-476434764))
				{
					return StringDecoder.dt(-476438191);
				}
				break;
			}
			case 4242926407u:
			{
				if (code == StringDecoder.dt(-476435276))
				{
					return StringDecoder.dt(-476438305);
				}
				break;
			}
			case 4292030359u:
			{
				if (code == StringDecoder.dt(-476435597))
				{
					return StringDecoder.dt(-476438393);
				}
				break;
			}
			case 4293765327u:
			{
				if (code == StringDecoder.dt(-476435721))
				{
					return StringDecoder.dt(-476434557);
				}
				break;
			}
		}
		// Any unmatched input, including one that hit a label but failed the text comparison,
		// returns this one fixed string.
		return StringDecoder.dt(-476435758);
	}

	/// <summary>
	/// Maps a text through one of two 16-entry tables. With forward true the first table is used;
	/// with false the second. The two are exact mirrors: each forward pair appears reversed in the
	/// other table. So mapping forward and then back returns the original for every listed text.
	/// For example, StringDecoder.dt(-476436151) maps forward to StringDecoder.dt(-476434718), and
	/// that maps back to StringDecoder.dt(-476436151).
	/// </summary>
	public static string MapDisplayText(string text, bool forward)
	{
		uint hash;
		if (forward)
		{
			// Forward table: the text is looked up by its bv value and then compared exactly
			// before the paired value is returned.
			hash = CommandHasher.bv(text);
			switch (hash)
			{
				case 975687519u:
				{
					if (text == StringDecoder.dt(-476436151))
					{
						return StringDecoder.dt(-476434718);
					}
					// A text mismatch breaks out of the switch, and the method then returns the
					// input unchanged.
					break;
				}
				case 1298740558u:
				{
					if (text == StringDecoder.dt(-476435781))
					{
						return StringDecoder.dt(-476436006);
					}
					break;
				}
				case 2327439766u:
				{
					if (text == StringDecoder.dt(-476436101))
					{
						return StringDecoder.dt(-476436070);
					}
					break;
				}
				case 2544099491u:
				{
					if (text == StringDecoder.dt(-476435787))
					{
						return StringDecoder.dt(-476434819);
					}
					break;
				}
				case 2682239408u:
				{
					if (text == StringDecoder.dt(-476436190))
					{
						return StringDecoder.dt(-476434764);
					}
					break;
				}
				case 2941850239u:
				{
					if (text == StringDecoder.dt(-476436197))
					{
						return StringDecoder.dt(-476436393);
					}
					break;
				}
				case 3131539341u:
				{
					if (text == StringDecoder.dt(-476435804))
					{
						return StringDecoder.dt(-476434879);
					}
					break;
				}
				case 3227977279u:
				{
					if (text == StringDecoder.dt(-476436107))
					{
						return StringDecoder.dt(-476436075);
					}
					break;
				}
				case 3421522894u:
				{
					if (text == StringDecoder.dt(-476436127))
					{
						return StringDecoder.dt(-476436038);
					}
					break;
				}
				case 3592255289u:
				{
					if (text == StringDecoder.dt(-476436217))
					{
						return StringDecoder.dt(-476434815);
					}
					break;
				}
				case 3668903501u:
				{
					if (text == StringDecoder.dt(-476436131))
					{
						return StringDecoder.dt(-476436361);
					}
					break;
				}
				case 3782029978u:
				{
					if (text == StringDecoder.dt(-476435988))
					{
						return StringDecoder.dt(-476434790);
					}
					break;
				}
				case 4111846157u:
				{
					if (text == StringDecoder.dt(-476435824))
					{
						return StringDecoder.dt(-476434870);
					}
					break;
				}
				case 4158662385u:
				{
					if (text == StringDecoder.dt(-476435828))
					{
						return StringDecoder.dt(-476436054);
					}
					break;
				}
				case 4182451787u:
				{
					if (text == StringDecoder.dt(-476436214))
					{
						return StringDecoder.dt(-476436357);
					}
					break;
				}
				case 4211341986u:
				{
					if (text == StringDecoder.dt(-476436170))
					{
						return StringDecoder.dt(-476434752);
					}
					break;
				}
			}
		}
		else
		{
			// Reverse table: same check as the forward one, with the pairs swapped.
			hash = CommandHasher.bv(text);
			switch (hash)
			{
				case 478634519u:
				{
					if (text == StringDecoder.dt(-476434870))
					{
						return StringDecoder.dt(-476435824);
					}
					break;
				}
				case 738334853u:
				{
					if (text == StringDecoder.dt(-476436357))
					{
						return StringDecoder.dt(-476436214);
					}
					break;
				}
				case 926472251u:
				{
					if (text == StringDecoder.dt(-476434879))
					{
						return StringDecoder.dt(-476435804);
					}
					break;
				}
				case 1397930125u:
				{
					if (text == StringDecoder.dt(-476436361))
					{
						return StringDecoder.dt(-476436131);
					}
					break;
				}
				case 1442995507u:
				{
					if (text == StringDecoder.dt(-476434752))
					{
						return StringDecoder.dt(-476436170);
					}
					break;
				}
				case 1545355434u:
				{
					if (text == StringDecoder.dt(-476436006))
					{
						return StringDecoder.dt(-476435781);
					}
					break;
				}
				case 1862148811u:
				{
					if (text == StringDecoder.dt(-476436054))
					{
						return StringDecoder.dt(-476435828);
					}
					break;
				}
				case 1928914861u:
				{
					if (text == StringDecoder.dt(-476434815))
					{
						return StringDecoder.dt(-476436217);
					}
					break;
				}
				case 1953547619u:
				{
					if (text == StringDecoder.dt(-476434718))
					{
						return StringDecoder.dt(-476436151);
					}
					break;
				}
				case 2034388380u:
				{
					if (text == StringDecoder.dt(-476436393))
					{
						return StringDecoder.dt(-476436197);
					}
					break;
				}
				case 2074822371u:
				{
					if (text == StringDecoder.dt(-476436070))
					{
						return StringDecoder.dt(-476436101);
					}
					break;
				}
				case 2146253629u:
				{
					if (text == StringDecoder.dt(-476434819))
					{
						return StringDecoder.dt(-476435787);
					}
					break;
				}
				case 2493984451u:
				{
					if (text == StringDecoder.dt(-476436038))
					{
						return StringDecoder.dt(-476436127);
					}
					break;
				}
				case 2494029329u:
				{
					if (text == StringDecoder.dt(-476436075))
					{
						return StringDecoder.dt(-476436107);
					}
					break;
				}
				case 2910581607u:
				{
					if (text == StringDecoder.dt(-476434790))
					{
						return StringDecoder.dt(-476435988);
					}
					break;
				}
				case 4237676477u:
				{
					if (text == StringDecoder.dt(-476434764))
					{
						return StringDecoder.dt(-476436190);
					}
					break;
				}
			}
		}
		// Texts missing from the selected table are returned as given, unlike
		// TranslateTransactionCode, which returns string.Empty for unknown input.
		return text;
	}

	/// <summary>
	/// Returns the digits for 1 and 2 in both modes. The only other value given a string of its own
	/// is 3 when primary is true or 4 when it is false. Every other value, such as 0, 5 or a
	/// negative, gets the same fallback string GetCurrencyName uses for unknown currencies.
	/// </summary>
	public static string FormatInstallmentCount(int value, bool primary)
	{
		if (primary)
		{
			// Casting value - 1 to uint turns 0 and every negative value into a number far above
			// 1, so this single test accepts only 1 and 2. For value 0, value - 1 is -1, which
			// becomes 4294967295 and fails.
			if ((uint)(value - 1) <= 1u)
			{
				return value.ToString();
			}
			if (value == 3)
			{
				return StringDecoder.dt(-476436442);
			}
			// The fallback for primary mode. Value 4 lands here too, even though the non-primary
			// branch gives 4 its own string.
			return StringDecoder.dt(-476437976);
		}
		if ((uint)(value - 1) <= 1u)
		{
			return value.ToString();
		}
		// In non-primary mode 4 has its own string and 3 does not, the reverse of the primary
		// branch.
		if (value == 4)
		{
			return StringDecoder.dt(-476436434);
		}
		return StringDecoder.dt(-476437976);
	}

	/// <summary>
	/// Works like FormatInstallmentCount but accepts more values and returns null, not a fallback
	/// string, for anything unlisted, so callers must check for null. Primary mode accepts 1 to 4;
	/// non-primary mode accepts 1, 2, 4 and 8.
	/// </summary>
	public static string FormatPaymentField(int value, bool primary)
	{
		if (primary)
		{
			switch (value)
			{
				case 1:
				case 2:
				{
					return value.ToString();
				}
				case 3:
				{
					// The same key that FormatInstallmentCount returns for 3 in primary mode.
					return StringDecoder.dt(-476436442);
				}
				case 4:
				{
					return StringDecoder.dt(-476436426);
				}
				default:
				{
					// Primary values outside 1 to 4 return null straight from the switch.
					return null;
				}
			}
		}
		else
		{
			// The same unsigned-range test as in FormatInstallmentCount: only 1 and 2 pass.
			if ((uint)(value - 1) <= 1u)
			{
				return value.ToString();
			}
			switch (value)
			{
				case 4:
				{
					return StringDecoder.dt(-476436434);
				}
				case 8:
				{
					// In non-primary mode 8 gets the key that primary mode gives to 3, so the same
					// string is reached from two different inputs depending on the flag.
					return StringDecoder.dt(-476436442);
				}
			}
		}
		// Reached by non-primary values other than 1, 2, 4 and 8, including 3, 0 and negatives.
		return null;
	}

	/// <summary>
	/// Builds a decimal bitmask string. Bits 1, 2, 8, 16 and 32 are copied from options, and bits
	/// 4, 128, 256 and 512 are always set. For example, options 3 gives 4 | 1 | 2 | 896 = 903, and
	/// options 0 gives "900". Bit 4 and bit 64 and above in options have no effect, so options 64
	/// also gives "900".
	/// </summary>
	public static string BuildFlagsString(int options)
	{
		// Starting at 4 makes that bit present in every result whether or not options has it.
		int flags = 4;
		// Each test keeps one bit. For any int, the masked value is either 0 or the bit itself, so
		// the greater-than-zero test holds exactly when that bit is set, even for negative
		// options.
		if ((options & 1L) > 0)
		{
			flags = flags | 1;
		}
		if ((options & 2L) > 0)
		{
			flags = flags | 2;
		}
		if ((options & 8L) > 0)
		{
			flags = flags | 8;
		}
		if ((options & 16) > 0)
		{
			flags = flags | 16;
		}
		if ((options & 32) > 0)
		{
			flags = flags | 32;
		}
		// These three bits are added unconditionally and together contribute 896, so the result is
		// never below 900 and never above 1023.
		flags = flags | 128;
		flags = flags | 256;
		flags = flags | 512;
		return flags.ToString();
	}

	/// <summary>
	/// Turns a status integer into a string after logging it. Status 0 gives "0". A status from
	/// -2999 through -2001 gives the last two digits of its magnitude, with no leading zero. Every
	/// other value, including -2000, -3000 and any positive number, gets one fixed string.
	/// </summary>
	public static string FormatFileIntegerField(int status)
	{
		// Logged before any check, so every status is recorded, including those that get the
		// fallback.
		LogQuadaNexClient.LogArquivoIntPos(StringDecoder.dt(-476436418), string.Format(StringDecoder.dt(-476436460), status));
		if (status == 0)
		{
			return status.ToString();
		}
		// The lower bound is inclusive and the upper bound exclusive, so -2000 is outside the
		// range. Negating status and taking the remainder by 100 keeps the last two digits: -2345
		// gives 2345 % 100 = 45, so the result is "45". Values like -2100 give "0", the same text
		// that status 0 returns.
		if (status >= -2999 && status < -2000)
		{
			return (-status % 100).ToString();
		}
		// The fixed result for any status that is neither 0 nor in the -2999 to -2001 range.
		return StringDecoder.dt(-476436255);
	}
}
