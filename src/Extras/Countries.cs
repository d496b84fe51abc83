using System;

namespace Extras
{
    public class Countries
    {
        private String[] CountryArr = new String[244];
        public Countries()
        {
            CountryArr[0 ] = "us,1,United States";
            CountryArr[1 ] = "gb,44,United Kingdom";
            CountryArr[2 ] = "au,61,Australia";
            CountryArr[3 ] = "af,93,Afghanistan";
            CountryArr[4 ] = "ax,0,Aland Islands";
            CountryArr[5 ] = "al,355,Albania";
            CountryArr[6 ] = "dz,213,Algeria";
            CountryArr[7 ] = "as,1684,American Samoa";
            CountryArr[8 ] = "ad,376,Andorra";
            CountryArr[9 ] = "ao,244,Angola";
            CountryArr[10] = "ai,1264,Anguilla";
            CountryArr[11] = "aq,0,Antarctica";
            CountryArr[12] = "ag,1268,Antigua And Barbuda";
            CountryArr[13] = "ar,54,Argentina";
            CountryArr[14] = "am,374,Armenia";
            CountryArr[15] = "aw,297,Aruba";
            CountryArr[16] = "at,43,Austria";
            CountryArr[17] = "az,994,Azerbaijan";
            CountryArr[18] = "bs,1242,Bahamas";
            CountryArr[19] = "bh,973,Bahrain";
            CountryArr[20] = "bd,880,Bangladesh";
            CountryArr[21] = "bb,1246,Barbados";
            CountryArr[22] = "by,375,Belarus";
            CountryArr[23] = "be,32,Belgium";
            CountryArr[24] = "bz,501,Belize";
            CountryArr[25] = "bj,229,Benin";
            CountryArr[26] = "bm,1441,Bermuda";
            CountryArr[27] = "bt,975,Bhutan";
            CountryArr[28] = "bo,591,Bolivia";
            CountryArr[29] = "ba,387,Bosnia And Herzegovina";
            CountryArr[30] = "bw,267,Botswana";
            CountryArr[31] = "bv,0,Bouvet Island";
            CountryArr[32] = "br,55,Brazil";
            CountryArr[33] = "io,0,British Indian Ocean Territory";
            CountryArr[34] = "bn,673,Brunei Darussalam";
            CountryArr[35] = "bg,359,Bulgaria";
            CountryArr[36] = "bf,226,Burkina Faso";
            CountryArr[37] = "bi,257,Burundi";
            CountryArr[38] = "kh,855,Cambodia";
            CountryArr[39] = "cm,237,Cameroon";
            CountryArr[40] = "ca,1,Canada";
            CountryArr[41] = "cv,238,Cape Verde";
            CountryArr[42] = "ky,1345,Cayman Islands";
            CountryArr[43] = "cf,236,Central African Republic";
            CountryArr[44] = "td,235,Chad";
            CountryArr[45] = "cl,56,Chile";
            CountryArr[46] = "cn,86,China";
            CountryArr[47] = "cx,0,Christmas Island";
            CountryArr[48] = "cc,0,Cocos (Keeling) Islands";
            CountryArr[49] = "co,57,Colombia";
            CountryArr[50] = "km,269,Comoros";
            CountryArr[51] = "cg,242,Congo";
            CountryArr[52] = "cd,243,Congo Democratic Republic of";
            CountryArr[53] = "ck,682,Cook Islands";
            CountryArr[54] = "cr,506,Costa Rica";
            CountryArr[55] = "ci,0,Cote D ivoire";
            CountryArr[56] = "hr,385,Croatia";
            CountryArr[57] = "cu,53,Cuba";
            CountryArr[58] = "cy,357,Cyprus";
            CountryArr[59] = "cz,420,Czech Republic";
            CountryArr[60] = "dk,45,Denmark";
            CountryArr[61] = "dj,253,Djibouti";
            CountryArr[62] = "dm,1767,Dominica";
            CountryArr[63] = "do,1,Dominican Republic";
            CountryArr[64] = "ec,593,Ecuador";
            CountryArr[65] = "eg,20,Egypt";
            CountryArr[66] = "sv,503,El Salvador";
            CountryArr[67] = "gq,240,Equatorial Guinea";
            CountryArr[68] = "er,0,Eritrea";
            CountryArr[69] = "ee,372,Estonia";
            CountryArr[70] = "et,251,Ethiopia";
            CountryArr[71] = "fk,0,Falkland Islands (Malvinas)";
            CountryArr[72] = "fo,298,Faroe Islands";
            CountryArr[73] = "fj,679,Fiji";
            CountryArr[74] = "fi,358,Finland";
            CountryArr[75] = "fr,33,France";
            CountryArr[76] = "gf,594,French Guiana";
            CountryArr[77] = "pf,689,French Polynesia";
            CountryArr[78] = "tf,0,French Southern Territories";
            CountryArr[79] = "ga,241,Gabon";
            CountryArr[80] = "gm,220,Gambia";
            CountryArr[81] = "ge,995,Georgia";
            CountryArr[82] = "de,49,Germany";
            CountryArr[83] = "gh,233,Ghana";
            CountryArr[84] = "gi,350,Gibraltar";
            CountryArr[85] = "gr,30,Greece";
            CountryArr[86] = "gl,299,Greenland";
            CountryArr[87] = "gd,1473,Grenada";
            CountryArr[88] = "gp,590,Guadeloupe";
            CountryArr[89] = "gu,1671,Guam";
            CountryArr[90] = "gt,502,Guatemala";
            CountryArr[91] = "gg,44,Guernsey";
            CountryArr[92] = "gn,224,Guinea";
            CountryArr[93] = "gw,0,Guinea-Bissau";
            CountryArr[94] = "gy,592,Guyana";
            CountryArr[95] = "ht,509,Haiti";
            CountryArr[96] = "hm,0,Heard Island And Mcdonald Islands";
            CountryArr[97] = "va,39,Holy See (Vatican City State)";
            CountryArr[98] = "hn,504,Honduras";
            CountryArr[99] = "hk,852,Hong Kong";
            CountryArr[100]= "hu,36,Hungary";
            CountryArr[101]= "is,354,Iceland";
            CountryArr[102]= "in,91,India";
            CountryArr[103]= "id,62,Indonesia";
            CountryArr[104]= "ir,98,Iran";
            CountryArr[105]= "iq,964,Iraq";
            CountryArr[106]= "ie,353,Ireland";
            CountryArr[107]= "im,44,Isle Of Man";
            CountryArr[108]= "il,972,Israel";
            CountryArr[109]= "it,39,Italy";
            CountryArr[110]= "jm,1876,Jamaica";
            CountryArr[111]= "jp,81,Japan";
            CountryArr[112]= "je,44,Jersey";
            CountryArr[113]= "jo,962,Jordan";
            CountryArr[114]= "kz,7,Kazakhstan";
            CountryArr[115]= "ke,254,Kenya";
            CountryArr[116]= "ki,0,Kiribati";
            CountryArr[117]= "kp,0,Korea Democratic Peoples Republic of";
            CountryArr[118]= "kr,82,Korea Republic of";
            CountryArr[119]= "kw,965,Kuwait";
            CountryArr[120]= "kg,996,Kyrgyzstan";
            CountryArr[121]= "la,856,Lao Peoples Democratic Republic";
            CountryArr[122]= "lv,371,Latvia";
            CountryArr[123]= "lb,961,Lebanon";
            CountryArr[124]= "ls,266,Lesotho";
            CountryArr[125]= "lr,231,Liberia";
            CountryArr[126]= "ly,218,Libyan Arab Jamahiriya";
            CountryArr[127]= "li,423,Liechtenstein";
            CountryArr[128]= "lt,370,Lithuania";
            CountryArr[129]= "lu,352,Luxembourg";
            CountryArr[130]= "mo,0,Macao";
            CountryArr[131]= "mk,389,Macedonia";
            CountryArr[132]= "mg,261,Madagascar";
            CountryArr[133]= "mw,265,Malawi";
            CountryArr[134]= "my,60,Malaysia";
            CountryArr[135]= "mv,960,Maldives";
            CountryArr[136]= "ml,223,Mali";
            CountryArr[137]= "mt,356,Malta";
            CountryArr[138]= "mh,0,Marshall Islands";
            CountryArr[139]= "mq,596,Martinique";
            CountryArr[140]= "mr,222,Mauritania";
            CountryArr[141]= "mu,230,Mauritius";
            CountryArr[142]= "yt,269,Mayotte";
            CountryArr[143]= "mx,52,Mexico";
            CountryArr[144]= "fm,0,Micronesia";
            CountryArr[145]= "md,373,Moldova";
            CountryArr[146]= "mc,377,Monaco";
            CountryArr[147]= "mn,976,Mongolia";
            CountryArr[148]= "me,382,Montenegro";
            CountryArr[149]= "ms,1664,Montserrat";
            CountryArr[150]= "ma,212,Morocco";
            CountryArr[151]= "mz,258,Mozambique";
            CountryArr[152]= "mm,95,Myanmar";
            CountryArr[153]= "na,264,Namibia";
            CountryArr[154]= "nr,674,Nauru";
            CountryArr[155]= "np,977,Nepal";
            CountryArr[156]= "nl,31,Netherlands";
            CountryArr[157]= "an,599,Netherlands Antilles";
            CountryArr[158]= "nc,687,New Caledonia";
            CountryArr[159]= "nz,64,New Zealand";
            CountryArr[160]= "ni,505,Nicaragua";
            CountryArr[161]= "ne,227,Niger";
            CountryArr[162]= "ng,234,Nigeria";
            CountryArr[163]= "nu,0,Niue";
            CountryArr[164]= "nf,0,Norfolk Island";
            CountryArr[165]= "mp,0,Northern Mariana Islands";
            CountryArr[166]= "no,47,Norway";
            CountryArr[167]= "om,968,Oman";
            CountryArr[168]= "pk,92,Pakistan";
            CountryArr[169]= "pw,0,Palau";
            CountryArr[170]= "ps,0,Palestinian Territory";
            CountryArr[171]= "pa,507,Panama";
            CountryArr[172]= "pg,675,Papua New Guinea";
            CountryArr[173]= "py,595,Paraguay";
            CountryArr[174]= "pe,51,Peru";
            CountryArr[175]= "ph,63,Philippines";
            CountryArr[176]= "pn,0,Pitcairn";
            CountryArr[177]= "pl,48,Poland";
            CountryArr[178]= "pt,351,Portugal";
            CountryArr[179]= "pr,1,Puerto Rico";
            CountryArr[180]= "qa,974,Qatar";
            CountryArr[181]= "re,262,Reunion";
            CountryArr[182]= "ro,40,Romania";
            CountryArr[183]= "ru,7,Russian Federation";
            CountryArr[184]= "rw,250,Rwanda";
            CountryArr[185]= "sh,0,Saint Helena";
            CountryArr[186]= "kn,0,Saint Kitts And Nevis";
            CountryArr[187]= "lc,0,Saint Lucia";
            CountryArr[188]= "pm,0,Saint Pierre And Miquelon";
            CountryArr[189]= "vc,0,Saint Vincent And The Grenadines";
            CountryArr[190]= "ws,685,Samoa";
            CountryArr[191]= "sm,378,San Marino";
            CountryArr[192]= "st,0,Sao Tome And Principe";
            CountryArr[193]= "sa,966,Saudi Arabia";
            CountryArr[194]= "sn,221,Senegal";
            CountryArr[195]= "rs,381,Serbia";
            CountryArr[196]= "sc,248,Seychelles";
            CountryArr[197]= "sl,232,Sierra Leone";
            CountryArr[198]= "sg,65,Singapore";
            CountryArr[199]= "sk,421,Slovakia";
            CountryArr[200]= "si,386,Slovenia";
            CountryArr[201]= "sb,677,Solomon Islands";
            CountryArr[202]= "so,252,Somalia";
            CountryArr[203]= "za,27,South Africa";
            CountryArr[204]= "gs,0,South Georgia";
            CountryArr[205]= "es,34,Spain";
            CountryArr[206]= "lk,94,Sri Lanka";
            CountryArr[207]= "sd,249,Sudan";
            CountryArr[208]= "sr,597,Suriname";
            CountryArr[209]= "sj,0,Svalbard And Jan Mayen";
            CountryArr[210]= "sz,268,Swaziland";
            CountryArr[211]= "se,46,Sweden";
            CountryArr[212]= "ch,41,Switzerland";
            CountryArr[213]= "sy,963,Syrian Arab Republic";
            CountryArr[214]= "tw,886,Taiwan";
            CountryArr[215]= "tj,992,Tajikistan";
            CountryArr[216]= "tz,255,Tanzania";
            CountryArr[217]= "th,66,Thailand";
            CountryArr[218]= "tl,670,Timor-Leste";
            CountryArr[219]= "tg,228,Togo";
            CountryArr[220]= "tk,0,Tokelau";
            CountryArr[221]= "to,676,Tonga";
            CountryArr[222]= "tt,1868,Trinidad And Tobago";
            CountryArr[223]= "tn,216,Tunisia";
            CountryArr[224]= "tr,90,Turkey";
            CountryArr[225]= "tm,993,Turkmenistan";
            CountryArr[226]= "tc,1649,Turks And Caicos Islands";
            CountryArr[227]= "tv,0,Tuvalu";
            CountryArr[228]= "ug,256,Uganda";
            CountryArr[229]= "ua,380,Ukraine";
            CountryArr[230]= "ae,971,United Arab Emirates";
            CountryArr[231]= "um,0,United States Minor Outlying Islands";
            CountryArr[232]= "uy,598,Uruguay";
            CountryArr[233]= "uz,998,Uzbekistan";
            CountryArr[234]= "vu,678,Vanuatu";
            CountryArr[235]= "ve,58,Venezuela";
            CountryArr[236]= "vn,0,Viet Nam";
            CountryArr[237]= "vg,1284,British Virgin Islands";
            CountryArr[238]= "vi,0,U.S. Virgin Islands";
            CountryArr[239]= "wf,0,Wallis And Futuna";
            CountryArr[240]= "eh,0,Western Sahara";
            CountryArr[241]= "ye,967,Yemen";
            CountryArr[242]= "zm,260,Zambia";
            CountryArr[243]= "zw,263,Zimbabwe";
        }
        public String[] GetCountryArray()
        {
            return CountryArr;
        }
        public String GetCountryName(String CountryCode)
        {
            for (int i = 0; i < CountryArr.Length; i++)
            {
                String[] tempStr = CountryArr[i].Split(',');
                if (tempStr[0].Equals(CountryCode))
                {
                    return tempStr[2];
                }
            }
            return "";
        }
        public bool Valid(String CompareCountry)
        {
            for (int i = 0; i < CountryArr.Length; i++)
            {
                if (CompareCountry.ToUpper().Equals(CountryArr[i].ToUpper()))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
