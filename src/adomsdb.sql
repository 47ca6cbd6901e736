-- adomsdb.sql: 遵守状況確認ソフト（adoms）のデータベース adomsdb.sqlite3 を作る
-- 使い方: sqlite3 adomsdb.sqlite3 < adomsdb.sql  （空のファイルに一度だけ流す）
-- 表の名前は Context（MainWindow.8.xaml.cs）の DbSet の名前、列は実体クラスのプロパティと同じ名前。
-- 型: int / int? は INTEGER、string は TEXT、DateTime は TEXT（EF Core が 'yyyy-MM-dd HH:mm:ss' で書く）。
-- 主キーは [Key] のプロパティ。番号はプログラムが自分で振る（Lib.Next*: 最大値 + 1）。
-- kanri の DB最新化 が足す列（soshiki の smachisuu ほか, unkou の oomune2 ほか, unkoukei の jyogaishinmm・jyogaihimm）は
-- 初めから入れてあるので、その ALTER TABLE は重複で失敗し、DbSql が黙って次へ進む。

BEGIN TRANSACTION;

-- 判定の基準（configno ごとに1行）
CREATE TABLE "Config" (
    "configno" INTEGER PRIMARY KEY,
    "nm1" TEXT,
    "nm2" TEXT,
    "syubetsu" TEXT,
    "kikan" TEXT,
    "errornm" TEXT,
    "ihan" TEXT,
    "doryoku" TEXT,
    "ihanbiko" TEXT,
    "typedate" TEXT,
    "typetime" TEXT,
    "reigai" TEXT,
    "jisyou" TEXT,
    "jiyuu" TEXT,
    "jyoumu" TEXT,
    "symbol" TEXT,
    "tani" TEXT,
    "kijyun" INTEGER,
    "jyouken" TEXT
);

-- 違反・努力義務の記録
CREATE TABLE "Errorlist" (
    "erlistno" INTEGER PRIMARY KEY,
    "uid" TEXT,
    "hi" TEXT,
    "hino" INTEGER,
    "configno" INTEGER,
    "nm1" TEXT,
    "nm2" TEXT,
    "symbol" TEXT,
    "ww" TEXT,
    "jnm" TEXT,
    "unm" TEXT,
    "kisanbi" TEXT,
    "errornm" TEXT,
    "ihan" TEXT,
    "doryoku" TEXT,
    "sthhmm" TEXT,
    "errkbn" TEXT,
    "Sono" INTEGER,
    "nendo" TEXT
);

-- 組織（事業場）と、その時間の設定
CREATE TABLE "Soshiki" (
    "sono" INTEGER PRIMARY KEY,
    "kid" TEXT,
    "knm" TEXT,
    "jid" TEXT,
    "jnm" TEXT,
    "bid" TEXT,
    "bnm" TEXT,
    "htrd_hhmm" TEXT,
    "strd_hhmm" TEXT,
    "bunkyu" TEXT,
    "ferry" TEXT,
    "kisanbi" TEXT,
    "hrtm01" INTEGER, "hrtm02" INTEGER, "hrtm03" INTEGER, "hrtm04" INTEGER, "hrtm05" INTEGER, "hrtm06" INTEGER, "hrtm07" INTEGER, "hrtm08" INTEGER, "hrtm09" INTEGER, "hrtm10" INTEGER, "hrtm11" INTEGER, "hrtm12" INTEGER,
    "hrtmgokei" INTEGER,
    "maxtsukioversuu" INTEGER,
    "ksencyo" INTEGER,
    "kyoutei36" INTEGER,
    "syotei1d" TEXT,
    "syotei1w" TEXT,
    "kyoutei1d" TEXT,
    "kyoutei1m" TEXT,
    "h284ov01" INTEGER, "h284ov02" INTEGER, "h284ov03" INTEGER, "h284ov04" INTEGER, "h284ov05" INTEGER, "h284ov06" INTEGER, "h284ov07" INTEGER, "h284ov08" INTEGER, "h284ov09" INTEGER, "h284ov10" INTEGER, "h284ov11" INTEGER, "h284ov12" INTEGER,
    "hrhd01" INTEGER, "hrhd02" INTEGER, "hrhd03" INTEGER, "hrhd04" INTEGER, "hrhd05" INTEGER, "hrhd06" INTEGER, "hrhd07" INTEGER, "hrhd08" INTEGER, "hrhd09" INTEGER, "hrhd10" INTEGER, "hrhd11" INTEGER, "hrhd12" INTEGER,
    "type" TEXT,
    "jmkei" TEXT,
    "yobi1" TEXT,
    "yobi2" TEXT,
    "yobi3" TEXT,
    "yobi4" TEXT,
    "yobi5" TEXT,
    "whrtm01" INTEGER, "whrtm02" INTEGER, "whrtm03" INTEGER, "whrtm04" INTEGER, "whrtm05" INTEGER, "whrtm06" INTEGER, "whrtm07" INTEGER, "whrtm08" INTEGER, "whrtm09" INTEGER, "whrtm10" INTEGER, "whrtm11" INTEGER, "whrtm12" INTEGER, "whrtm13" INTEGER,
    "wh284ov01" INTEGER, "wh284ov02" INTEGER, "wh284ov03" INTEGER, "wh284ov04" INTEGER, "wh284ov05" INTEGER, "wh284ov06" INTEGER, "wh284ov07" INTEGER, "wh284ov08" INTEGER, "wh284ov09" INTEGER, "wh284ov10" INTEGER, "wh284ov11" INTEGER, "wh284ov12" INTEGER, "wh284ov13" INTEGER,
    "hhrtm01" INTEGER, "hhrtm02" INTEGER, "hhrtm03" INTEGER, "hhrtm04" INTEGER, "hhrtm05" INTEGER, "hhrtm06" INTEGER, "hhrtm07" INTEGER, "hhrtm08" INTEGER, "hhrtm09" INTEGER, "hhrtm10" INTEGER, "hhrtm11" INTEGER, "hhrtm12" INTEGER, "hhrtm13" INTEGER,
    "hh284ov01" INTEGER, "hh284ov02" INTEGER, "hh284ov03" INTEGER, "hh284ov04" INTEGER, "hh284ov05" INTEGER, "hh284ov06" INTEGER, "hh284ov07" INTEGER, "hh284ov08" INTEGER, "hh284ov09" INTEGER, "hh284ov10" INTEGER, "hh284ov11" INTEGER, "hh284ov12" INTEGER, "hh284ov13" INTEGER,
    "encyo4w" INTEGER,
    "smachisuu" INTEGER,
    "busknr" TEXT
);

-- 運転者
CREATE TABLE "Untensya" (
    "Uid" TEXT NOT NULL PRIMARY KEY,
    "Unm" TEXT,
    "Sono" INTEGER,
    "Uno" INTEGER
);

-- 勤務（日ごと）
CREATE TABLE "Kinmu" (
    "kno" INTEGER PRIMARY KEY,
    "Uid" TEXT,
    "hi" TEXT,
    "yyyymm" TEXT,
    "hino" INTEGER,
    "sthhmm" TEXT,
    "edhhmm" TEXT,
    "kkhhmm" TEXT,
    "synkyuuhhmm" TEXT,
    "trhhmm" TEXT,
    "kyuflg" TEXT,
    "jgaihhmm" TEXT,
    "hnaizanhhmm" TEXT,
    "rdhhmm" TEXT,
    "syrdhhmm" TEXT,
    "kjrdhhmm" TEXT,
    "kshhmm" TEXT,
    "bunk1" TEXT,
    "bunk2" TEXT,
    "feri1" TEXT,
    "feri2" TEXT
);

-- 勤務の月の合計
CREATE TABLE "Kinmugoukei" (
    "kgno" INTEGER PRIMARY KEY,
    "Uid" TEXT,
    "yyyymm" TEXT,
    "kkhhmm" TEXT,
    "synkyuuhhmm" TEXT,
    "trhhmm" TEXT,
    "kyuflg" TEXT,
    "jgaihhmm" TEXT,
    "hnaizanhhmm" TEXT,
    "rdhhmm" TEXT,
    "syrdhhmm" TEXT,
    "kjrdhhmm" TEXT,
    "kshhmm" TEXT,
    "bunk1" TEXT,
    "bunk2" TEXT,
    "feri1" TEXT,
    "feri2" TEXT
);

-- 運行記録（勤務の中の一つ一つの行動）
CREATE TABLE "Unkou" (
    "Unkouno" INTEGER PRIMARY KEY,
    "Uid" TEXT,
    "hi" TEXT,
    "yyyymmdd" TEXT,
    "hino" INTEGER,
    "sthhmm" TEXT,
    "edhhmm" TEXT,
    "kshhmm" TEXT,
    "jmkei" TEXT,
    "syubet" TEXT,
    "sthi" TEXT,
    "edhi" TEXT,
    "stmm" INTEGER,
    "edmm" INTEGER,
    "odost" INTEGER,
    "odoed" INTEGER,
    "rkm" INTEGER,
    "jiyuu" TEXT,
    "syukuhaku" TEXT,
    "syukubasyo" TEXT,
    "yamuriyuu" TEXT,
    "yokishiriyuu" TEXT,
    "sonota" TEXT,
    "syuust" TEXT,
    "shakuhist" TEXT,
    "shakuhied" TEXT,
    "narabi" INTEGER,
    "overchk" TEXT,
    "unixtimest" INTEGER,
    "unixtimeed" INTEGER,
    "skinmu" TEXT,
    "renunmm" INTEGER,
    "qusekisanmm" INTEGER,
    "renunhantei" TEXT,
    "qkhiru" TEXT,
    "qkyoru" TEXT,
    "renunsuu" INTEGER,
    "yamuorenun" INTEGER,
    "rddt" TEXT,
    "rddtyoru" TEXT,
    "rddthq" TEXT,
    "jyogaihm" TEXT,
    "oomune2" TEXT,
    "oomune2ren" INTEGER,
    "oomune2han" TEXT,
    "oomune2sekisanmm" INTEGER,
    "jyogaishin" TEXT,
    "jyogaini" TEXT,
    "jyogaishinmm" TEXT,
    "jyogaihimm" TEXT
);

-- 運行記録の日ごとの計と判定
CREATE TABLE "Unkoukei" (
    "ukeino" INTEGER PRIMARY KEY,
    "uid" TEXT,
    "hi" TEXT,
    "hino" INTEGER,
    "jmkei" TEXT,
    "sthhmm" TEXT,
    "edhhmm" TEXT,
    "unhhmm" TEXT,
    "kswhhmm" TEXT,
    "kswarihhmm" TEXT,
    "kswnasihhmm" TEXT,
    "kyusokuhhmm" TEXT,
    "kyusokunakahhmm" TEXT,
    "kyusokugohhmm" TEXT,
    "kyukeihhmm" TEXT,
    "ferihhmm" TEXT,
    "kaminhhmm" TEXT,
    "untokumaehhmm" TEXT,
    "untokugohhmm" TEXT,
    "chkkshhhmm" TEXT,
    "chkkswhhmm" TEXT,
    "chkqs9h" TEXT,
    "chkqsbun" TEXT,
    "chkqsbungo" TEXT,
    "chkfelqs" TEXT,
    "chkfelgesen" TEXT,
    "chkrenun4h" TEXT,
    "qsgo24h" TEXT,
    "bunqsuu" TEXT,
    "chkun2heikoe" TEXT,
    "flgenqhh" TEXT,
    "flgesankousokuhh" TEXT,
    "renunngai" TEXT,
    "yokinai" TEXT,
    "syukucyoubi" TEXT,
    "syukucyouunkou" TEXT,
    "riyu" TEXT,
    "tsusanstmm" TEXT,
    "tsusanedmm" TEXT,
    "renban" TEXT,
    "unko48mae" TEXT,
    "unko48ato" TEXT,
    "jyogaimm" TEXT,
    "kijyunten" TEXT,
    "syukucyoung" TEXT,
    "syukucyousyuu" TEXT,
    "syukucyoucyaku" TEXT,
    "qkihansuu" TEXT,
    "qkkikangoukei" TEXT,
    "skinmu" TEXT,
    "ungai" TEXT,
    "ygaiqk" TEXT,
    "yakanqk" TEXT,
    "renunsuu" TEXT,
    "yamuorenun" TEXT,
    "renunmax" TEXT,
    "rddt" TEXT,
    "rddt8ov" TEXT,
    "rddtyoru" TEXT,
    "rddthq" TEXT,
    "rddt14ov" TEXT,
    "syukko" TEXT,
    "kiko" TEXT,
    "nizumi" TEXT,
    "nioroshi" TEXT,
    "nimachi" TEXT,
    "futai" TEXT,
    "sonota" TEXT,
    "jyogaishinmm" TEXT,
    "jyogaihimm" TEXT
);

-- 運転者と、その組織の列（Vuntensya）。Lib.LookupUntensya・Settei が読む
CREATE VIEW "vuntensya" AS
SELECT
    [untensya].[Uid] AS [Uid], [untensya].[Unm] AS [Unm], [untensya].[Sono] AS [Sono],
    [soshiki].[kid] AS [kid], [soshiki].[knm] AS [knm], [soshiki].[jid] AS [jid],
    [soshiki].[jnm] AS [jnm], [soshiki].[bid] AS [bid], [soshiki].[bnm] AS [bnm],
    [soshiki].[htrd_hhmm] AS [htrd_hhmm], [soshiki].[strd_hhmm] AS [strd_hhmm], [soshiki].[bunkyu] AS [bunkyu],
    [soshiki].[ferry] AS [ferry], [soshiki].[kisanbi] AS [kisanbi], [soshiki].[hrtm01] AS [hrtm01],
    [soshiki].[hrtm02] AS [hrtm02], [soshiki].[hrtm03] AS [hrtm03], [soshiki].[hrtm04] AS [hrtm04],
    [soshiki].[hrtm05] AS [hrtm05], [soshiki].[hrtm06] AS [hrtm06], [soshiki].[hrtm07] AS [hrtm07],
    [soshiki].[hrtm08] AS [hrtm08], [soshiki].[hrtm09] AS [hrtm09], [soshiki].[hrtm10] AS [hrtm10],
    [soshiki].[hrtm11] AS [hrtm11], [soshiki].[hrtm12] AS [hrtm12], [soshiki].[hrtmgokei] AS [hrtmgokei],
    [soshiki].[maxtsukioversuu] AS [maxtsukioversuu], [soshiki].[ksencyo] AS [ksencyo], [soshiki].[kyoutei36] AS [kyoutei36],
    [soshiki].[syotei1d] AS [syotei1d], [soshiki].[syotei1w] AS [syotei1w], [soshiki].[kyoutei1d] AS [kyoutei1d],
    [soshiki].[kyoutei1m] AS [kyoutei1m], [soshiki].[h284ov01] AS [h284ov01], [soshiki].[h284ov02] AS [h284ov02],
    [soshiki].[h284ov03] AS [h284ov03], [soshiki].[h284ov04] AS [h284ov04], [soshiki].[h284ov05] AS [h284ov05],
    [soshiki].[h284ov06] AS [h284ov06], [soshiki].[h284ov07] AS [h284ov07], [soshiki].[h284ov08] AS [h284ov08],
    [soshiki].[h284ov09] AS [h284ov09], [soshiki].[h284ov10] AS [h284ov10], [soshiki].[h284ov11] AS [h284ov11],
    [soshiki].[h284ov12] AS [h284ov12], [soshiki].[hrhd01] AS [hrhd01], [soshiki].[hrhd02] AS [hrhd02],
    [soshiki].[hrhd03] AS [hrhd03], [soshiki].[hrhd04] AS [hrhd04], [soshiki].[hrhd05] AS [hrhd05],
    [soshiki].[hrhd06] AS [hrhd06], [soshiki].[hrhd07] AS [hrhd07], [soshiki].[hrhd08] AS [hrhd08],
    [soshiki].[hrhd09] AS [hrhd09], [soshiki].[hrhd10] AS [hrhd10], [soshiki].[hrhd11] AS [hrhd11],
    [soshiki].[hrhd12] AS [hrhd12], [soshiki].[type] AS [type], [soshiki].[jmkei] AS [jmkei],
    [soshiki].[yobi1] AS [yobi1], [soshiki].[yobi2] AS [yobi2], [soshiki].[yobi3] AS [yobi3],
    [soshiki].[yobi4] AS [yobi4], [soshiki].[yobi5] AS [yobi5], [soshiki].[whrtm01] AS [whrtm01],
    [soshiki].[whrtm02] AS [whrtm02], [soshiki].[whrtm03] AS [whrtm03], [soshiki].[whrtm04] AS [whrtm04],
    [soshiki].[whrtm05] AS [whrtm05], [soshiki].[whrtm06] AS [whrtm06], [soshiki].[whrtm07] AS [whrtm07],
    [soshiki].[whrtm08] AS [whrtm08], [soshiki].[whrtm09] AS [whrtm09], [soshiki].[whrtm10] AS [whrtm10],
    [soshiki].[whrtm11] AS [whrtm11], [soshiki].[whrtm12] AS [whrtm12], [soshiki].[whrtm13] AS [whrtm13],
    [soshiki].[wh284ov01] AS [wh284ov01], [soshiki].[wh284ov02] AS [wh284ov02], [soshiki].[wh284ov03] AS [wh284ov03],
    [soshiki].[wh284ov04] AS [wh284ov04], [soshiki].[wh284ov05] AS [wh284ov05], [soshiki].[wh284ov06] AS [wh284ov06],
    [soshiki].[wh284ov07] AS [wh284ov07], [soshiki].[wh284ov08] AS [wh284ov08], [soshiki].[wh284ov09] AS [wh284ov09],
    [soshiki].[wh284ov10] AS [wh284ov10], [soshiki].[wh284ov11] AS [wh284ov11], [soshiki].[wh284ov12] AS [wh284ov12],
    [soshiki].[wh284ov13] AS [wh284ov13], [soshiki].[hhrtm01] AS [hhrtm01], [soshiki].[hhrtm02] AS [hhrtm02],
    [soshiki].[hhrtm03] AS [hhrtm03], [soshiki].[hhrtm04] AS [hhrtm04], [soshiki].[hhrtm05] AS [hhrtm05],
    [soshiki].[hhrtm06] AS [hhrtm06], [soshiki].[hhrtm07] AS [hhrtm07], [soshiki].[hhrtm08] AS [hhrtm08],
    [soshiki].[hhrtm09] AS [hhrtm09], [soshiki].[hhrtm10] AS [hhrtm10], [soshiki].[hhrtm11] AS [hhrtm11],
    [soshiki].[hhrtm12] AS [hhrtm12], [soshiki].[hhrtm13] AS [hhrtm13], [soshiki].[hh284ov01] AS [hh284ov01],
    [soshiki].[hh284ov02] AS [hh284ov02], [soshiki].[hh284ov03] AS [hh284ov03], [soshiki].[hh284ov04] AS [hh284ov04],
    [soshiki].[hh284ov05] AS [hh284ov05], [soshiki].[hh284ov06] AS [hh284ov06], [soshiki].[hh284ov07] AS [hh284ov07],
    [soshiki].[hh284ov08] AS [hh284ov08], [soshiki].[hh284ov09] AS [hh284ov09], [soshiki].[hh284ov10] AS [hh284ov10],
    [soshiki].[hh284ov11] AS [hh284ov11], [soshiki].[hh284ov12] AS [hh284ov12], [soshiki].[hh284ov13] AS [hh284ov13],
    [soshiki].[encyo4w] AS [encyo4w]
FROM [untensya]
INNER JOIN [soshiki] ON [soshiki].[sono] = [untensya].[Sono];

-- 勤務の月の合計と、運転者・組織の列（Vkinmugoukei）
CREATE VIEW "vkinmugoukei" AS
SELECT
    [kinmugoukei].[kgno] AS [kgno], [kinmugoukei].[Uid] AS [Uid], [kinmugoukei].[yyyymm] AS [yyyymm],
    [kinmugoukei].[kkhhmm] AS [kkhhmm], [kinmugoukei].[synkyuuhhmm] AS [synkyuuhhmm], [kinmugoukei].[trhhmm] AS [trhhmm],
    [kinmugoukei].[kyuflg] AS [kyuflg], [kinmugoukei].[jgaihhmm] AS [jgaihhmm], [kinmugoukei].[hnaizanhhmm] AS [hnaizanhhmm],
    [kinmugoukei].[rdhhmm] AS [rdhhmm], [kinmugoukei].[syrdhhmm] AS [syrdhhmm], [kinmugoukei].[kjrdhhmm] AS [kjrdhhmm],
    [kinmugoukei].[kshhmm] AS [kshhmm], [kinmugoukei].[bunk1] AS [bunk1], [kinmugoukei].[bunk2] AS [bunk2],
    [kinmugoukei].[feri1] AS [feri1], [kinmugoukei].[feri2] AS [feri2], [vuntensya].[Unm] AS [Unm],
    [vuntensya].[Sono] AS [Sono], [vuntensya].[kid] AS [kid], [vuntensya].[knm] AS [knm],
    [vuntensya].[jid] AS [jid], [vuntensya].[jnm] AS [jnm], [vuntensya].[bid] AS [bid],
    [vuntensya].[bnm] AS [bnm], [vuntensya].[htrd_hhmm] AS [htrd_hhmm], [vuntensya].[strd_hhmm] AS [strd_hhmm],
    [vuntensya].[bunkyu] AS [bunkyu], [vuntensya].[ferry] AS [ferry], [vuntensya].[kisanbi] AS [kisanbi]
FROM [kinmugoukei]
INNER JOIN [vuntensya] ON [vuntensya].[Uid] = [kinmugoukei].[Uid];

-- 運行記録の計と運転者名・組織（Vunkoukei）。kanri の DB最新化（btnNewdb_Click）の文そのまま
CREATE VIEW "vunkoukei" AS 
SELECT 
[unkoukei].[ukeino] AS [ukeino],
[unkoukei].[uid] AS [uid],
[unkoukei].[hi] AS [hi],
[unkoukei].[hino] AS [hino],
[unkoukei].[jmkei] AS [jmkei],
[unkoukei].[sthhmm] AS [sthhmm],
[unkoukei].[edhhmm] AS [edhhmm],
[unkoukei].[unhhmm] AS [unhhmm],
[unkoukei].[kswhhmm] AS [kswhhmm],
[unkoukei].[kswarihhmm] AS [kswarihhmm],
[unkoukei].[kswnasihhmm] AS [kswnasihhmm],
[unkoukei].[kyusokuhhmm] AS [kyusokuhhmm],
[unkoukei].[kyusokunakahhmm] AS [kyusokunakahhmm],
[unkoukei].[kyusokugohhmm] AS [kyusokugohhmm],
[unkoukei].[kyukeihhmm] AS [kyukeihhmm],
[unkoukei].[ferihhmm] AS [ferihhmm],
[unkoukei].[kaminhhmm] AS [kaminhhmm],
[unkoukei].[untokumaehhmm] AS [untokumaehhmm],
[unkoukei].[untokugohhmm] AS [untokugohhmm],
[unkoukei].[chkkshhhmm] AS [chkkshhhmm],
[unkoukei].[chkkswhhmm] AS [chkkswhhmm],
[unkoukei].[chkqs9h] AS [chkqs9h],
[unkoukei].[chkqsbun] AS [chkqsbun],
[unkoukei].[chkqsbungo] AS [chkqsbungo],
[unkoukei].[chkfelqs] AS [chkfelqs],
[unkoukei].[chkfelgesen] AS [chkfelgesen],
[unkoukei].[chkrenun4h] AS [chkrenun4h],
[unkoukei].[qsgo24h] AS [qsgo24h],
[unkoukei].[bunqsuu] AS [bunqsuu],
[unkoukei].[chkun2heikoe] AS [chkun2heikoe],
[vuntensya].[unm] AS [vuntensya_unm],
[vuntensya].[sono] AS [sono],
[vuntensya].[kid] AS [kid],
[vuntensya].[knm] AS [knm],
[unkoukei].[flgenqhh] AS [flgenqhh],
[unkoukei].[flgesankousokuhh] AS [flgesankousokuhh],
[unkoukei].[renunngai] AS [renunngai],
[unkoukei].[yokinai] AS [yokinai],
[unkoukei].[syukucyoubi] AS [syukucyoubi],
[unkoukei].[syukucyouunkou] AS [syukucyouunkou],
[unkoukei].[riyu] AS [riyu],
[unkoukei].[tsusanstmm] AS [tsusanstmm],
[unkoukei].[tsusanedmm] AS [tsusanedmm],
[unkoukei].[renban] AS [renban],
[unkoukei].[unko48mae] AS [unko48mae],
[unkoukei].[unko48ato] AS [unko48ato],
[unkoukei].[jyogaimm] AS [jyogaimm],
[unkoukei].[kijyunten] AS [kijyunten],
[unkoukei].[syukucyoung] AS [syukucyoung],
[unkoukei].[syukucyousyuu] AS [syukucyousyuu],
[unkoukei].[syukucyoucyaku] AS [syukucyoucyaku],
[unkoukei].[qkihansuu] AS [qkihansuu],
[unkoukei].[qkkikangoukei] AS [qkkikangoukei],
[unkoukei].[skinmu] AS [skinmu],
[unkoukei].[ungai] AS [ungai],
[unkoukei].[ygaiqk] AS [ygaiqk],
[unkoukei].[yakanqk] AS [yakanqk],
[unkoukei].[renunsuu] AS [renunsuu],
[unkoukei].[yamuorenun] AS [yamuorenun],
[unkoukei].[renunmax] AS [renunmax],
[unkoukei].[rddt] AS [rddt],
[unkoukei].[rddt8ov] AS [rddt8ov],
[unkoukei].[rddtyoru] AS [rddtyoru],
[unkoukei].[rddthq] AS [rddthq],
[unkoukei].[rddt14ov] AS [rddt14ov],
[unkoukei].[syukko] AS [syukko],
[unkoukei].[kiko] AS [kiko],
[unkoukei].[nizumi] AS [nizumi],
[unkoukei].[nioroshi] AS [nioroshi],
[unkoukei].[nimachi] AS [nimachi],
[unkoukei].[futai] AS [futai],
[unkoukei].[sonota] AS [sonota],
[unkoukei].[jyogaishinmm] AS [jyogaishinmm],
[unkoukei].[jyogaihimm] AS [jyogaihimm]
FROM
[unkoukei]
INNER JOIN [vuntensya] ON [vuntensya].[uid] = [unkoukei].[uid];

-- Config: 判定の基準（Lib.LookupConfig が [0]configno..[18]jyouken で読む。kijyun は読み手の単位：*60 する所は時間、ほかは分か回数）
-- 列の並び（どの行も同じ）
--   configno, nm1, nm2, syubetsu, kikan, errornm, ihan, doryoku, ihanbiko, typedate, typetime, reigai, jisyou, jiyuu, jyoumu, symbol, tani, kijyun, jyouken

-- 拘束時間 1年・1か月（Hantei の年・月の判定がエラー行に写す。限度は組織の設定から読むので kijyun は読まれない）
INSERT INTO "Config" VALUES (1, '拘束時間', '1年', '原則', '1年', '3,300時間超過', '違反', '', '', '', '', '', '', '', '全て', '×', '時間', 3300, '');
INSERT INTO "Config" VALUES (2, '拘束時間', '1か月', '原則', '1か月', '284時間超過', '違反', '', '', '', '', '', '', '', '全て', '×', '時間', 284, '');
INSERT INTO "Config" VALUES (3, '拘束時間', '1年', '例外', '1年', '3,400時間超過', '違反', '', '', '', '', '', '', '', '全て', '×', '時間', 3400, '');
INSERT INTO "Config" VALUES (4, '拘束時間', '1か月', '例外', '1か月', '310時間超過', '違反', '', '', '', '', '', '', '', '全て', '×', '時間', 310, '');
INSERT INTO "Config" VALUES (5, '拘束時間', '1か月', '例外', '1年', '284時間超過月の年6回超過', '違反', '', '', '', '', '', '', '', '全て', '×', '回', 6, '');
INSERT INTO "Config" VALUES (6, '拘束時間', '1か月', '例外', '1年', '284時間超過月の連続３回超過', '違反', '', '', '', '', '', '', '', '全て', '×', '回', 3, '');

-- 拘束時間 1日（1人乗務。7・8 は時間、9・10 は回数）
INSERT INTO "Config" VALUES (7, '拘束時間', '1日', '原則', '1日', '15時間超過', '違反', '', '', '', '', '', '', '', '1人', '×', '時間', 15, '');
INSERT INTO "Config" VALUES (8, '拘束時間', '1日', '原則', '1日', '13時間超過', '', '', '', '', '', '', '', '', '1人', '△', '時間', 13, '');
INSERT INTO "Config" VALUES (9, '拘束時間', '1日', '原則', '1週', '14時間超過は週2回まで', '', '努力義務', '', '', '', '', '', '', '1人', '△', '回', 2, '');
INSERT INTO "Config" VALUES (10, '拘束時間', '1日', '原則', '連続日', '14時間超過の日の連続', '', '努力義務', '', '', '', '', '', '', '1人', '△', '回', 1, '');

-- 休息期間 1日（1人乗務）
INSERT INTO "Config" VALUES (11, '休息期間', '1日', '原則', '勤務終了後', '継続9時間未満', '違反', '', '', '', '', '', '', '', '1人', '×', '時間', 9, '');

-- 宿泊を伴う長距離貨物運送（12・14・15 は時間、13・16 は週の回数）
INSERT INTO "Config" VALUES (12, '拘束時間', '宿泊を伴う長距離', '例外', '1日', '16時間超過', '違反', '', '', '', '', '', '', '', '1人', '×', '時間', 16, '');
INSERT INTO "Config" VALUES (13, '拘束時間', '宿泊を伴う長距離', '例外', '1週', '最大拘束時間の延長は週2回まで', '違反', '', '', '', '', '', '', '', '1人', '×', '回', 2, '');
INSERT INTO "Config" VALUES (14, '休息期間', '宿泊を伴う長距離', '例外', '勤務終了後', '継続8時間未満', '違反', '', '', '', '', '', '', '', '1人', '×', '時間', 8, '');
INSERT INTO "Config" VALUES (15, '休息期間', '宿泊を伴う長距離', '例外', '運行終了後', '運行終了後の休息期間継続12時間未満', '違反', '', '', '', '', '', '', '', '1人', '×', '時間', 12, '');
INSERT INTO "Config" VALUES (16, '休息期間', '宿泊を伴う長距離', '例外', '1週', '休息期間9時間未満は週2回まで', '違反', '', '', '', '', '', '', '', '1人', '×', '回', 2, '');

-- 時間外労働 1年（Hantei の年表が 960時間 = 57600分 で判定する）
INSERT INTO "Config" VALUES (17, '時間外労働', '1年', '原則', '1年', '960時間超過', '違反', '', '', '', '', '', '', '', '全て', '×', '時間', 960, '');

-- 運転時間 2日平均・2週平均
INSERT INTO "Config" VALUES (19, '運転時間', '2日平均', '原則', '2日', '２日平均１日9時間超過', '違反', '', '', '', '', '', '', '', '全て', '×', '時間', 9, '');
INSERT INTO "Config" VALUES (20, '運転時間', '2週平均', '原則', '2週', '２週平均１週44時間超過', '違反', '', '', '', '', '', '', '', '全て', '×', '時間', 44, '');

-- 連続運転時間（22 はやむを得ない場合の4時間30分までの例外で △）
INSERT INTO "Config" VALUES (21, '連続運転時間', '4時間', '原則', '', '連続運転4時間超過', '違反', '', '', '', '', '', '', '', '全て', '×', '時間', 4, '');
INSERT INTO "Config" VALUES (22, '連続運転時間', '4時間30分', '例外', '', 'やむを得ず連続運転（4時間30分以内）', '', '', '', '', '', '', '', '', '全て', '△', '分', 270, '');
INSERT INTO "Config" VALUES (23, '連続運転時間', '4時間30分', '例外', '', 'やむを得ず連続運転4時間30分超過', '違反', '', '', '', '', '', '', '', '全て', '×', '分', 270, '');

-- 分割休息（24-26 は時間、27・28 は回数、29 は全勤務回数の2分の1）
INSERT INTO "Config" VALUES (24, '休息期間', '分割休息', '例外', '1日', '２分割の合計10時間未満', '違反', '', '', '', '', '', '', '', '全て', '×', '時間', 10, '');
INSERT INTO "Config" VALUES (25, '休息期間', '分割休息', '例外', '1日', '３分割の合計12時間未満', '違反', '', '', '', '', '', '', '', '全て', '×', '時間', 12, '');
INSERT INTO "Config" VALUES (26, '休息期間', '分割休息', '例外', '1日', '分割休息1回継続3時間未満', '違反', '', '', '', '', '', '', '', '全て', '×', '時間', 3, '');
INSERT INTO "Config" VALUES (27, '休息期間', '分割休息', '例外', '連続日', '３分割の連続', '', '努力義務', '', '', '', '', '', '', '全て', '△', '回', 1, '');
INSERT INTO "Config" VALUES (28, '休息期間', '分割休息', '例外', '1日', '３分割超過', '違反', '', '', '', '', '', '', '', '全て', '×', '回', 2, '');
INSERT INTO "Config" VALUES (29, '休息期間', '分割休息', '例外', '一定期間', '分割休息が全勤務回数の２分の１超過', '違反', '', '', '', '', '', '', '', '全て', '×', '', NULL, '');

-- ２人乗務（時間。32 は2人（24H）の上限、2人（20H）は20時間を決め打ちで判定）
INSERT INTO "Config" VALUES (30, '拘束時間', '２人乗務', '例外', '1日', '拘束時間19時間超過', '違反', '', '', '', '', '', '', '', '2人（19H）', '×', '時間', 19, '');
INSERT INTO "Config" VALUES (31, '休息期間', '２人乗務', '例外', '勤務終了後', '休息期間５時間未満', '違反', '', '', '', '', '', '', '', '2人（19H）', '×', '時間', 5, '');
INSERT INTO "Config" VALUES (32, '拘束時間', '２人乗務', '例外', '1日', '拘束時間20時間（車両内ベッド24時間）超過', '違反', '', '', '', '', '', '', '', '2人（20H）・2人（24H）', '×', '時間', 24, '');
INSERT INTO "Config" VALUES (33, '拘束時間', '２人乗務', '例外', '1日', '拘束時間28時間超過', '違反', '', '', '', '', '', '', '', '2人（28H）', '×', '時間', 28, '');
INSERT INTO "Config" VALUES (34, '拘束時間', '２人乗務', '例外', '1日', '仮眠8時間未満で拘束時間24時間超過', '違反', '', '', '', '', '', '', '', '2人（28H）', '×', '時間', 24, '');
INSERT INTO "Config" VALUES (35, '休息期間', '２人乗務', '例外', '勤務終了後', '休息期間連続4時間未満', '違反', '', '', '', '', '', '', '', '2人（20H）・2人（24H）', '×', '時間', 4, '');

-- 隔日勤務（36-38・40 は時間、39 は2週の回数）
INSERT INTO "Config" VALUES (36, '拘束時間', '隔日勤務', '例外', '2暦日', '拘束時間21時間超過', '違反', '', '', '', '', '', '', '', '隔日（21H）・隔日（24H）', '×', '時間', 21, '');
INSERT INTO "Config" VALUES (37, '休息期間', '隔日勤務', '例外', '勤務終了後', '休息期間継続20時間未満', '違反', '', '', '', '', '', '', '', '隔日（21H）・隔日（24H）', '×', '時間', 20, '');
INSERT INTO "Config" VALUES (38, '拘束時間', '隔日勤務（夜間仮眠）', '例外', '2暦日', '拘束時間24時間超過', '違反', '', '', '', '', '', '', '', '隔日（24H）', '×', '時間', 24, '');
INSERT INTO "Config" VALUES (39, '拘束時間', '隔日勤務（夜間仮眠）', '例外', '2週', '24時間までの延長は2週3回まで', '違反', '', '', '', '', '', '', '', '隔日（24H）', '×', '回', 3, '');
INSERT INTO "Config" VALUES (40, '拘束時間', '隔日勤務（夜間仮眠）', '例外', '2週', '2週の拘束時間126時間超過', '違反', '', '', '', '', '', '', '', '隔日（24H）', '×', '時間', 126, '');

-- フェリー乗船（41・43・44 は時間、42・45 は下船から勤務終了までの2分の1）
INSERT INTO "Config" VALUES (41, '休息期間', 'フェリー乗船', '例外', '勤務終了後', 'フェリー乗船時間を含む休息期間9時間未満', '違反', '', '', '', '', '', '', '', '1人', '×', '時間', 9, '');
INSERT INTO "Config" VALUES (42, '休息期間', 'フェリー下船', '例外', '勤務終了後', '休息期間が下船から勤務終了までの２分の１未満', '違反', '', '', '', '', '', '', '', '1人・隔日（24H）', '×', '', NULL, '');
INSERT INTO "Config" VALUES (43, '休息期間', 'フェリー乗船', '例外', '勤務終了後', 'フェリー乗船時間を含む休息期間4時間未満', '違反', '', '', '', '', '', '', '', '2人（20H）・2人（24H）・2人（28H）', '×', '時間', 4, '');
INSERT INTO "Config" VALUES (44, '休息期間', 'フェリー乗船', '例外', '勤務終了後', 'フェリー乗船時間を含む休息期間20時間未満', '違反', '', '', '', '', '', '', '', '隔日（21H）・隔日（24H）', '×', '時間', 20, '');
INSERT INTO "Config" VALUES (45, '休息期間', 'フェリー下船', '例外', '勤務終了後', '休息期間が下船から勤務終了までの２分の１未満', '違反', '', '', '', '', '', '', '', '隔日（21H）', '×', '', NULL, '');

-- 休日労働・予期し得ない事象
INSERT INTO "Config" VALUES (46, '休日労働', '2週', '原則', '2週', '休日労働は2週間に1回まで', '違反', '', '', '', '', '', '', '', '全て', '×', '回', 1, '');
INSERT INTO "Config" VALUES (47, '予期し得ない事象', '', '例外', '1日', '予期し得ない事象への対応時間を拘束時間から除外', '', '', '', '', '', '', '', '', '全て', '△', '', NULL, '');

-- バス 4週平均（120 は時間。121・122 は kanri の DB最新化 の InsertConfig と同じ値：設定しない列は NULL）
INSERT INTO "Config" VALUES (120, '運転時間', '4週平均', '原則', '4週', '４週平均１週40時間超過', '違反', '', '', '', '', '', '', '', '全て', '×', '時間', 40, '');
INSERT INTO "Config" ("configno", "nm1", "nm2", "syubetsu", "kikan", "errornm", "ihan", "doryoku", "ihanbiko", "jyoumu", "symbol", "kijyun") VALUES (121, '運転時間', '52週', '例外', '52週', '44時間以内の延長は、2,080時間/年で', '違反', '', '', '全て', '×', 2080);
INSERT INTO "Config" ("configno", "nm1", "nm2", "syubetsu", "kikan", "errornm", "ihan", "doryoku", "ihanbiko", "jyoumu", "symbol", "kijyun") VALUES (122, '運転時間', '52週', '例外', '52週', '44時間以内の延長は、4回まで', '違反', '', '', '全て', '×', 4);
INSERT INTO "Config" VALUES (150, '拘束時間', '4週平均', '原則', '4週', '４週平均１週65時間超過', '違反', '', '', '', '', '', '', '', '全て', '×', '時間', 65, '');

-- タクシー 日勤（時間。205 は回数。228 は予期し得ない事象のあった日）
INSERT INTO "Config" VALUES (202, '拘束時間', '1日', '原則', '1日', '15時間超過', '違反', '', '', '', '', '', '', '', '日勤', '×', '時間', 15, '');
INSERT INTO "Config" VALUES (203, '拘束時間', '1日（始業から24時間）', '原則', '1日', '15時間超過', '違反', '', '', '', '', '', '', '', '日勤', '×', '時間', 15, '');
INSERT INTO "Config" VALUES (205, '拘束時間', '1日', '原則', '3日', '14時間超過の日の連続', '', '努力義務', '', '', '', '', '', '', '日勤', '△', '回', 2, '');
INSERT INTO "Config" VALUES (206, '休息期間', '1日', '原則', '勤務終了後', '継続9時間未満', '違反', '', '', '', '', '', '', '', '日勤', '×', '時間', 9, '');

-- タクシー 隔勤（時間。229 は予期し得ない事象のあった日）
INSERT INTO "Config" VALUES (210, '拘束時間', '２暦日', '原則', '2暦日', '22時間超過', '違反', '', '', '', '', '', '', '', '隔勤', '×', '時間', 22, '');
INSERT INTO "Config" VALUES (211, '拘束時間', '２回平均', '原則', '2暦日', '２回平均１回あたり21時間超過', '違反', '', '', '', '', '', '', '', '隔勤', '×', '時間', 21, '');
INSERT INTO "Config" VALUES (212, '休息期間', '隔勤', '原則', '勤務終了後', '継続22時間未満', '違反', '', '', '', '', '', '', '', '隔勤', '×', '時間', 22, '');

-- タクシー 車庫待ち（215・217・223 は時間、216 は 16時間超の月の回数）
INSERT INTO "Config" VALUES (215, '拘束時間', '車庫待ち', '特例', '1日', '24時間超過', '違反', '', '', '', '', '', '', '', '車庫待ち日勤・車庫待ち隔勤', '×', '時間', 24, '');
INSERT INTO "Config" VALUES (216, '拘束時間', '車庫待ち', '特例', '1か月', '延長条件（16H超過回数・夜間仮眠時間4H）不足', '違反', '', '', '', '', '', '', '', '車庫待ち日勤・車庫待ち隔勤', '×', '回', 7, '');
INSERT INTO "Config" VALUES (217, '休息期間', '車庫待ち', '特例', '勤務終了後', '継続20時間未満', '違反', '', '', '', '', '', '', '', '車庫待ち日勤', '×', '時間', 20, '');
INSERT INTO "Config" VALUES (223, '拘束時間', '車庫待ち', '特例', '1か月', '22時間超過・２回平均21時間超過の回数超過', '違反', '', '', '', '', '', '', '', '車庫待ち隔勤', '×', '時間', 22, '');

-- タクシー ２暦日の拘束時間（kanri の DB最新化 の InsertConfig と同じ値：設定しない列は NULL）
INSERT INTO "Config" ("configno", "nm1", "nm2", "syubetsu", "kikan", "errornm", "ihan", "doryoku", "ihanbiko", "jyoumu", "symbol", "kijyun") VALUES (225, '２暦日の拘束時間', '', '特例', '', '22時間超過', '違反', '', '', '全て', '×', 22);
INSERT INTO "Config" ("configno", "nm1", "nm2", "syubetsu", "kikan", "errornm", "ihan", "doryoku", "ihanbiko", "jyoumu", "symbol", "kijyun") VALUES (226, '２暦日の拘束時間', '', '特例', '', '２回平均１回あたり21時間超過', '違反', '', '', '全て', '×', 21);

-- タクシー 予期し得ない事象（227 は明細表の行だけ、228・229 はその後の休息期間で時間）
INSERT INTO "Config" VALUES (227, '予期し得ない事象', '', '例外', '1日', '予期し得ない事象への対応時間を拘束時間から除外', '', '', '', '', '', '', '', '', '全て', '△', '', NULL, '');
INSERT INTO "Config" VALUES (228, '休息期間', '予期し得ない事象', '例外', '勤務終了後', '継続11時間未満', '違反', '', '', '', '', '', '', '', '日勤', '×', '時間', 11, '');
INSERT INTO "Config" VALUES (229, '休息期間', '予期し得ない事象', '例外', '勤務終了後', '継続24時間未満', '違反', '', '', '', '', '', '', '', '隔勤', '×', '時間', 24, '');

-- タクシー 休日労働
INSERT INTO "Config" VALUES (231, '休日労働', '2週', '原則', '2週', '休日労働は2週間に1回まで', '違反', '', '', '', '', '', '', '', '全て', '×', '回', 1, '');


COMMIT;
