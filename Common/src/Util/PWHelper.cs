/*
 * Queries a native library for its list of authorization-system operations and checks whether a
 * given name is mapped to a MASTER_CHG or AGENCYCODE_CHG operation. The caller's name is passed by
 * reference and is replaced with the library's own spelling of the matching entry. Any exception
 * during the query or value parsing makes the method return null.
 */
using Zenriria.Lib.Services;
using Zenriria.Lib.ValueObjects.Enums;
using Zenriria.Lib.ValueObjects.Structs;
using System;
using System.Runtime.InteropServices;

namespace Common.Util
{
    public static class PWHelper
    {
        #region Public Methods
        /// <summary>
        /// Returns null for null or empty input without touching AuthSys. If the list is read but
        /// no entry matches, AuthSys is overwritten with null, because tempAuthSys is set only on a
        /// match.
        /// </summary>
        public static PWOPER? CheckVoidType(ref string AuthSys)
        {
            if (string.IsNullOrEmpty(AuthSys)) return null;

            int bOperCount = 1024;
            string tempAuthSys = null;

            string authSysName = AuthSys.ToUpper();
            var pwOpType = PWOPTYPE.AUTHSYS;

            short nSizeOfStruct = (short)Marshal.SizeOf<PW_OperationsEx>();
            PW_OperationsEx[] pwoperations = new PW_OperationsEx[bOperCount];
            PWOPER? pwOper = null;

            try
            {
                short lstLength = (short)bOperCount;
                // lstLength passes in the array capacity of 1024 and nSizeOfStruct passes the
                // marshalled size of one entry. The scan below walks all 1024 slots of the array.
                if (PGWebLib.PW_iGetOperationsEx((byte)pwOpType, pwoperations, nSizeOfStruct, ref lstLength) == (short)ERROR_CODE.NO_ERROR)
                {
                    foreach (var item in pwoperations)
                    {
                        // Names are compared after upper-casing both sides, so "abc" matches an
                        // entry "ABC". tempAuthSys keeps the library's spelling of the last
                        // matching entry.
                        if (authSysName.Equals(item.szAuthSyst.ToUpper()))
                        {
                            tempAuthSys = item.szAuthSyst;
                            // Operation Type
                            // 1: Transfer    (Activate된 Authsys 정보)
                            // 2: Exception    (Disable된 Authsys 정보)
                            if (item.bOperType == (int)PWOPTYPE.TRANSFER)
                            {
                                //Oper Code, -1:N/A, Other Codes PWAPI Doc.
                                short bOperation = -1;
                                // column conversion
                                if (item.szValue != null) bOperation = Convert.ToInt16(item.szValue);

                                if (bOperation == (int)PWOPER.MASTER_CHG && !pwOper.HasValue)
                                {
                                    pwOper = PWOPER.MASTER_CHG;
                                }
                                else if (bOperation == (int)PWOPER.AGENCYCODE_CHG && pwOper == null)
                                {
                                    pwOper = PWOPER.AGENCYCODE_CHG;
                                }

                                // The first TRANSFER entry whose code is MASTER_CHG or
                                // AGENCYCODE_CHG sets pwOper and returns at once, so later entries
                                // are never seen. Other codes keep the scan going.
                                if (bOperation == (int)PWOPER.AGENCYCODE_CHG || bOperation == (int)PWOPER.MASTER_CHG)
                                {
                                    if (pwOper != null)
                                    {
                                        AuthSys = tempAuthSys;
                                        return pwOper;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }

            AuthSys = tempAuthSys;
            return pwOper;
        }
        #endregion
    }
}
