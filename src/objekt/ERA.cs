/*
 * Defines shared code strings: twenty-four one-character fields built from consecutive control
 * characters, and two-character fields formed by joining g_strTK or g_strF with one of them. Every
 * field is public static and writable, and the class holds no instance state, so all use goes
 * through the type name.
 */
using System;
using System.Windows.Forms;

namespace EvtaRix.objekt
{
    public class ERA
    {
        /// <summary>
        /// The constructor sets nothing, since every member is static.
        /// </summary>
        public ERA() { }

        /// <summary>
        /// Static initializers run in declaration order, so these single-character fields must stay
        /// above the combined fields below; if they were moved after them, they would still be null
        /// when the concatenations run.
        /// </summary>
        public static String g_strTK = "\u0001";
        public static String g_strF = "\u0002";
        public static String g_strEL = "\u0003";
        public static String g_strN = "\u0004";
        public static String g_strINF = "\u0005";
        public static String g_strTPAR = "\u0006";
        public static String g_strTEL = "\u0007";
        public static String g_strTALA = "\u0008";
        public static String g_strVEL = "\u0009";
        public static String g_strVV = "\u000A";
        public static String g_strEL1a = "\u000B";
        public static String g_strEL1l = "\u000C";
        public static String g_strEL2a = "\u000D";
        public static String g_strEL2l = "\u000E";
        public static String g_strELAL = "\u000F";
        public static String g_strELLP = "\u0010";
        public static String g_strPAR = "\u0011";
        public static String g_strLAT = "\u0012";
        public static String g_strLTS = "\u0013";
        public static String g_strLTLP = "\u0014";
        public static String g_strLHTS = "\u0015";
        public static String g_strLATT = "\u0016";
        public static String g_strPARV = "\u0017";
        public static String g_strPARLP = "\u0018";

        // Topeltkajakaid
        public static String g_strKORDA = g_strTK + g_strTK;
        /// <summary>
        /// Each pair is computed once, at type initialization; reassigning a single-character field
        /// later does not update the pairs. Every pair in this list is distinct, and each starts
        /// with g_strTK or g_strF.
        /// </summary>
        public static String g_strJAGADA = g_strTK + g_strF;
        public static String g_strLIITA = g_strTK + g_strEL;
        public static String g_strLAHUTADA = g_strTK + g_strN;
        public static String g_strVSULG = g_strTK + g_strINF;
        public static String g_strPSULG = g_strTK + g_strTPAR;
        public static String g_strRUUTJUUR = g_strTK + g_strTEL;
        public static String g_strRUUTJUUR1 = g_strF + g_strTK;
        public static String g_strRUUTJUUR2 = g_strF + g_strF;
        public static String g_strJUUR = g_strTK + g_strTALA;
        public static String g_strJUUR1 = g_strF + g_strEL;
        public static String g_strJUUR2 = g_strF + g_strN;
        public static String g_strJUUR3 = g_strF + g_strINF;
        public static String g_strJUUR4 = g_strF + g_strTPAR;
        public static String g_strASTE = g_strTK + g_strVEL;
        public static String g_strASTE1 = g_strF + g_strTEL;
        public static String g_strASTE2 = g_strF + g_strTALA;
        public static String g_strASTE3 = g_strF + g_strVEL;
        public static String g_strASTE4 = g_strF + g_strVV;
        public static String g_strMURD = g_strTK + g_strVV;
        public static String g_strMURD1 = g_strF + g_strEL1a;
        public static String g_strMURD2 = g_strF + g_strEL1l;
        public static String g_strMURD3 = g_strF + g_strEL2a;
        public static String g_strMURD4 = g_strF + g_strEL2l;
        public static String g_strVÕRDUB = g_strTK + g_strEL1a;
        public static String g_strFUNKTSIOON = g_strTK + g_strEL1l;
    }
}
