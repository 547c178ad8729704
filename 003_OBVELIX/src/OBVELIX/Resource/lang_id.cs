namespace OBVELIX.Resource
{
    /// <summary>
    /// Static lookup from string IDs to display text, with nothing to instantiate. The table is
    /// built by a collection initializer that calls Add for each pair. Adding an entry whose key
    /// already appears therefore makes the initializer throw, and the type then fails on first use,
    /// taking every lookup with it. langtbl is a public, non-readonly static field. Code elsewhere
    /// may add entries or assign a whole new dictionary, and getTextID reads the field on every
    /// call, so such changes apply to later lookups. Different keys may share identical text, so
    /// text cannot be mapped back to one key.
    /// </summary>
    public class lang_id
    {
        /// <summary>
        /// Resolves an ID to its display text through langtbl and never throws for an unknown ID.
        /// Null gives an empty string, a known key gives its value, and any other string comes back
        /// unchanged. For example, "IDS_COM_YES" yields "はい", while "IDS_COM_UNKNOWN" yields
        /// "IDS_COM_UNKNOWN", so an unmapped ID appears on screen as the raw key rather than
        /// failing. Some values hold placeholders such as {0} and {1}
        /// (IDS_DLGBODYTXT_ADAPTERLOSTSUB, IDS_DLGBODYTXT_TIMEOFFNOTIFY,
        /// IDS_C2_DLGERROR_TIMER_TIMEOFFWORNIG). These are returned untouched, so the caller must
        /// fill them, for instance with string.Format. Embedded "\n" line breaks are likewise
        /// passed through for the caller to render.
        /// </summary>
        public static string getTextID(string id)
        {
            // Null is handled before any dictionary access because Dictionary.ContainsKey throws
            // ArgumentNullException for a null key. Without this guard, a null ID would raise an
            // exception instead of producing text.
            if (id == null)
            {
                // An empty string is also the value that several entries map to, such as
                // IDS_COM_SILENTMODEDETAIL, IDS_C2_SCNDETAILTXT_RECONNECT_2 and
                // IDS_C2_DLGERROR_SEARCH_TIMEOUT2. A caller therefore cannot tell from the result
                // alone whether it passed null or an ID that is defined as blank.
                return "";
            }
            // strID starts as the caller's own ID so that it serves as the fallback. If the
            // membership test below fails, the input is what gets returned. An empty-string ID is
            // not a key in the table as initialized, so it passes through and comes back as an
            // empty string, the same result as null.
            string strID = id;
            // Checking membership first avoids the KeyNotFoundException that the indexer raises
            // for an absent key. Matching uses the dictionary's default string comparer, which is
            // ordinal and case-sensitive. So "ids_com_ok", or "IDS_COM_OK" with a trailing space,
            // misses and is returned unchanged rather than becoming "OK".
            if (langtbl.ContainsKey(strID))
            {
                // id and strID hold the same string at this point, since strID was only copied
                // from id, so this reads the entry whose presence was just confirmed. For example,
                // "IDS_C2_DLGTXT_TIMER_ON" becomes "ON", and "IDS_COM_CANCEL" becomes "キャンセル".
                // After this assignment strID no longer equals the input, which is how the mapped
                // text replaces the fallback.
                strID = langtbl[id];
            }
            // With the table as initialized, every value is a non-null string literal and the
            // unmapped path returns the non-null input. The result is therefore never null, though
            // it may be empty, either for a null ID or for an entry defined as "".
            return strID;
        }


        #region "member"

        /// <summary>
        /// 新言語
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, string> langtbl
            = new System.Collections.Generic.Dictionary<string, string>
            {
                //                key, value
                //共通文言
                {"IDS_COM_OK","OK"},
                {"IDS_COM_NG","NG"},
                {"IDS_COM_ON","ON"},
                {"IDS_COM_OFF","OFF"},
                {"IDS_COM_CANCEL","キャンセル"},
                {"IDS_COM_CONTINE","続行"},
                {"IDS_COM_BACK","戻る"},
                {"IDS_COM_SAVE","設定保存"},
                {"IDS_COM_CLOSE","閉じる"},
                {"IDS_COM_CONNECT","接続"},
                {"IDS_COM_YES","はい"},
                {"IDS_COM_NO","いいえ"},
                {"IDS_COM_MOVE","移動"},
                {"IDS_COM_UPPER","上限"},
                {"IDS_COM_LOWER","下限"},
                {"IDS_COM_ECHONET","HEMS連携設定"},
                {"IDS_COM_ENABLE","有効"},
                {"IDS_COM_DISABLE","無効"},
                {"IDS_COM_ALLENABLE","すべて有効"},
                {"IDS_COM_OPEENABLE","情報提供機能のみ有効"},
                {"IDS_COM_STARTTIME","開始時刻"},
                {"IDS_COM_STOPTIME","停止時刻"},
                {"IDS_COM_ENDISCHOICE","無効・有効"},
                {"IDS_COM_AUTOUPDATE","自動更新"},
                {"IDS_COM_SLASH","/"},
                {"IDS_COM_YEAR","年"},
                {"IDS_COM_MONTH","月"},
                {"IDS_COM_DAY","日"},
                {"IDS_COM_HOUR","時"},
                {"IDS_COM_MINUITE","分"},
                {"IDS_COM_SECOND","秒"},
                {"IDS_COM_DATAUPDATE","データ更新"},
                {"IDS_COM_UPDATERATE", "更新頻度"},
                {"IDS_COM_SPACE"," "},
                {"IDS_COM_COLON",":"},
                {"IDS_COM_HYPHEN","-"},
                {"IDS_COM_PERIOD","."},
                {"IDS_COM_AMPERE","A"},
                
                //ホーム
                {"IDS_COM_CHGSTOP","充電停止"},
                {"IDS_COM_SUPSTOP","放電停止"},
                {"IDS_COM_CHGSUPSTOPRATE","充放電停止充電率設定"},
                {"IDS_COM_CHECK","確認"},
                {"IDS_COM_TIMERCHG","タイマー充電"},
                {"IDS_COM_TIMER1SUPCHG","タイマー放電1"},
                {"IDS_COM_TIMER2SUPCHG","タイマー放電2"},
                {"IDS_COM_GRNCHG","グリーンモード"},
                {"IDS_COM_ADDCHG","追い充電"},
                {"IDS_COM_PVCHG","PV余剰充電設定"},
                {"IDS_COM_DISKEY","本体ボタン無効設定"},
                {"IDS_COM_PRDCHCON","復電時放電継続設定"},
                {"IDS_COM_SILENTMODE","静音設定"},
                {"IDS_COM_INITSETTING","初期化設定"},
                {"IDS_COM_CLOCKSETTING","EVPS時刻手動設定"},
                {"IDS_COM_CURRENTSETTING","電流設定"},
                {"IDS_COM_RECONNECT","再接続"},
                {"IDS_COM_CHANGESETTINGANDRECONNECT","設定変更して再接続"},
                {"IDS_COM_HEMSDETAIL","EVPSに対応するHEMSコントローラーとの連携を設定します。"},
                {"IDS_COM_ADDCHGDETAIL","指定した充電率上限未満で充電停止たとき、EVPSが充電可能であれば再充電を試みます。"},
                {"IDS_COM_PVCHGDETAIL","放電運転中にPV(太陽光発電)による逆潮流が生じた場合、逆潮流分を車両に充電します。"},
                {"IDS_COM_DISKEYDETAIL","本体のボタンによる操作を受け付けなくなります。"},
                {"IDS_COM_PRDCHCONDETAIL","自立放電中に復電確定した場合でも自立放電を継続します。"},
                {"IDS_COM_SILENTMODEDETAIL",""},
                {"IDS_COM_UNITINITIALCAPTION","本体設定を初期化します。"},
                {"IDS_COM_UNITINITIALDETAILCAPTION","（アプリ設定やペアリングは初期化しません）"},
                {"IDS_COM_UNITINITIALGO","初期化する"},
                {"IDS_COM_UNITCLOCKSETTINGCAPTION","EVPS本体の時計を指定した日時に合わせます"},
                {"IDS_COM_UNITCLOCKSETTINGCAPTION2","現在の設定時刻"},
                {"IDS_COM_UNITCLOCKSETTINGCAPTION3","※設定の反映には時間がかかる場合があります。"},
                {"IDS_COM_UNITCLOCKSETTINGCAPTION4","※設定できない日付です。"},

                //確認ダイアログのタイトル
                {"IDS_DLGTITLETXT_UNITINITIAL","設定初期化"},
                {"IDS_DLGTITLETXT_PAIRINGDELETE","ペアリング情報削除"},
                {"IDS_DLGTITLETXT_PAIRINGCHANGE","ペアリング情報切替"},
                {"IDS_DLGTITLETXT_MENU","操作メニュー"},
                {"IDS_DLGTITLETXT_SUPCHGSTOPSOC","放電停止SOC"},
                {"IDS_DLGTITLETXT_HISDETAIL","履歴詳細"},
                {"IDS_DLGTITLETXT_DATAUPDATERATE","データ更新頻度"},
                {"IDS_DLGTITLETXT_AUTOTIMESET","本体時刻自動設定"},
                {"IDS_DLGTITLETXT_NOTIFYINFO","通知情報"},
                {"IDS_DLGTITLETXT_HISWRITING","履歴書き出し"},

                //ダイアログメッセージ
                //確認系
                {"IDS_DLGBODYTXT_WIFICONNECTSTART","直接接続方式で通信アダプタと接続します。\n通信アダプタ側面の切り替えスイッチを「直接」に切り替えた後、1分待ってからOKをタップしてください。"},
                {"IDS_DLGBODYTXT_WPSDIRECTCONNECTSTARTCONFIRM1","アクセスポイントのWPSボタン押下後、\n接続を開始してください。"},
                {"IDS_DLGBODYTXT_WPSDIRECTCONNECTSTARTCONFIRM2","WPSボタンの配置やご使用方法はお持ちの機種に付属している取扱説明書をご確認ください。\nWPSボタンが付属していない場合は、新たにアクセスポイントを接続する」を選択してください。"},
                {"IDS_DLGBODYTXT_WIFISETTINGCONFIRM1","Wi-Fiの設定画面に移動します。\n通信アダプタを接続しているWi-Fiアクセスポイントを選択して接続してください。"},
                {"IDS_DLGBODYTXT_WIFISETTINGCONFIRM2","暗号化されたアクセスポイントをご使用ください。\n暗号化されていないと第三者に通信を読み取られたり不正に操作されたりするおそれがあります。"},
                {"IDS_DLGBODYTXT_PAIRINGREGISTCONFIRM","通信アダプタのペアリングボタンを6秒以上長押ししてください。\n長押しした後にOKをタップしてください。"},
                {"IDS_DLGBODYTXT_PAIRINGWARNINGCONFIRM","暗号化されていないWi-Fiアクセスポイントに接続しています。\nアクセスポイントにWPA2などの暗号化設定を行うことを推奨します。"},
                {"IDS_DLGBODYTXT_UNITINITCONFIRM","初期化しますか？"},
                {"IDS_DLGBODYTXT_PAIRINGDELETECONFIRM","ペアリング情報を削除しますか？"},
                {"IDS_DLGBODYTXT_PAIRINGCHANGECONFIRM","新しい通信アダプタを検出しています。ペアリングを切り替えますか？\n（再度ペアリングをしてください。）"},
                {"IDS_DLGBODYTXT_BUILDERCALIBRATIONCONFIRM","整定値書き込みを実行します。CSVファイルの読み込み後、書き込み画面へ遷移します。"},
                {"IDS_DLGBODYTXT_DEMOENDCONFIRM","デモを終了します。"},

                //ダイアログ，ネットワーク通信設定関連
                {"IDS_DLGBODYTXT_NETWORKCONNECTFAIL","ネットワーク接続に失敗しました。\n以下をご確認のうえ、再度接続してください。"},
                {"IDS_DLGBODYTXT_PAIRINGCONNECTFAIL","ペアリングに失敗しました。\n以下をご確認のうえ、再度接続してください。"},
                {"IDS_DLGBODYTXT_PAIRINGCOMP","ペアリングが完了しました。"},
                {"IDS_DLGBODYTXT_ADAPTERCONNECT","通信アダプタとの通信に失敗しました。\n接続を確認してください。"},
                {"IDS_DLGBODYTXT_ADAPTERLOST","通信アダプタとの通信に失敗しました。\n接続を確認してください。"},
                /***[I:UI/UX_連絡事項_20210802_15337 Start]START***/
                {"IDS_DLGBODYTXT_ADAPTERLOSTSUB","・以前アダプタと通信できていた時のネットワーク(SSID)から変更されていないか確認してください。\n＜参考　ネットワーク情報＞\nペアリング時：{0}\n現在：{1}"},
                /***[I:UI/UX_連絡事項_20210802_15337 End]***/
                {"IDS_DLGBODYTXT_ADAPTERREPAIRING","通信アダプタとの通信に失敗しました。\n再度ペアリングをしてください。"},
                {"IDS_DLGBODYTXT_INITIALCOMP","初期化が完了しました。"},
                {"IDS_DLGBODYTXT_INITIALFAIL","初期化に失敗しました。"},
                {"IDS_DLGBODYTXT_PAIRINGDELETECOMP","ペアリング情報の削除が完了しました。"},
                {"IDS_DLGBODYTXT_PAIRINGDELETEFAIL","ペアリング情報の削除に失敗しました。\n強制的にペアリング情報を削除しますか？"},
                /***[I:Wi-Fi接続状態確認_再送要求_画面詳細_20210828_15806 Start]***/
                /***[I:UI/UX_連絡事項_20210802_15337 Start]***/
                {"IDS_DLGBODYTXT_WIFISETOFF","・Wi-Fi設定がOFFまたは電波が弱い可能性があります。"},
                {"IDS_DLGBODYTXT_ADAPTERNODETECTED","・アクセスポイント一覧から通信アダプタが検出できません。\n通信アダプタのリセットスイッチを押してください。\n通信アダプタの電源LED点灯を確認してください。\nアプリを再起動してください。"},
                {"IDS_DLGBODYTXT_ADAPTERNOENABLE","・アクセスポイントが有効にできず、通信アダプタとネットワーク接続できません。\n通信アダプタのリセットスイッチを押してください。\n通信アダプタの電源LED点灯を確認してください。\nアプリを再起動してください。"},
                /***[I:UI/UX_連絡事項_20210802_15337 End]***/
                {"IDS_DLGBODYTXT_ADAPTERNORES","・通信アダプタから応答がありません。\n通信アダプタのリセットスイッチを押してください。\n通信アダプタの電源LED点灯を確認してください。\nアプリを再起動してください。"},
                {"IDS_DLGBODYTXT_WPSCONNECTFAIL","WPS接続失敗"},
                /***[I:Wi-Fi接続状態確認_再送要求_画面詳細_20210828_15806 End]***/
                {"IDS_DLGBODYTXT_ADAPTERAUTHFAIL","・通信アダプタとの認証に失敗しました。\n再度ペアリングをやり直してください。\n通信アプリの初期設定画面が表示しない場合は、本体の取扱説明書に従いペアリング情報を削除ください。"},
                {"IDS_DLGBODYTXT_ADAPTERNOPAIRING","・通信アダプタがペアリング状態ではありません。\nペアリングの時は通信アダプタのペアリングボタンを6秒以上長押ししてからアプリを操作してください。"},
                {"IDS_DLGBODYTXT_PAIRINGNUMERR","・ペアリングの上限数に達しています。\n本体の取扱説明書を参照して使用しないスマートフォンのペアリング情報を削除してください。"},
                {"IDS_DLGBODYTXT_UNITCONNECTERR","・通信アダプタが本体との通信に失敗しました\n繰り返し発生する場合は通信アダプタの通信ケーブルを確認してください。"},
                {"IDS_DLGBODYTXT_BUILDERCALIBSETTINGCOMP","整定値の本体書き込みが完了しました。"},

                //ダイアログ，アプリ設定関連
                {"IDS_DLGBODYTXT_FILEWRITECOMP","ファイル保存が完了しました。"},
                {"IDS_DLGBODYTXT_FILEWRITEFAIL","ファイル保存に失敗しました。"},
                {"IDS_DLGBODYTXT_FILEREADFAIL","ファイル読込みに失敗しました。"},
                {"IDS_DLGBODYTXT_FILEREADNOTFOUND","ファイル読込みに失敗しました。(ファイルが見つかりません)"},
                {"IDS_DLGBODYTXT_FILEREADFORMATERR","ファイル読込みに失敗しました。（CSVフォーマット不正）"},
                
                //設定関連
                {"IDS_DLGBODYTXT_SETDATAERROR","設定値の更新に失敗しました。"},
                {"IDS_DLGBODYTXT_WIFICONNECT","ネットワークへ接続中です。"},
                {"IDS_DLGBODYTXT_PAIRING","ペアリング中です。"},
                {"IDS_DLGBODYTXT_INITIALIZING","初期化中です。"},
                {"IDS_DLGBODYTXT_PAIRINGDELETING","ペアリング削除中です。"},
                {"IDS_DLGBODYTXT_HISGETTING","履歴を取得中です。"},
                {"IDS_DLGBODYTXT_TIMESETNGCAPTION1","\n※開始時刻と終了時刻が同じ場合は設定できません。\n"},
                {"IDS_DLGBODYTXT_SOCSETNGCAPTION1","\n※放電停止が充電停止以上の場合は設定できません。\n"},
                {"IDS_DLGBODYTXT_TIMEOFFNOTIFY","タイマー運転時間の上限({0})を超過するため、以下のタイマーを無効化しました\n接続する車両によって上限は変わることがあります\n"},
                {"IDS_DLGBODYTXT_TIMEOFFWORNIG","\nタイマー運転時間の上限({0})を超過するため設定を適用できません\n接続する車両によって上限は変わることがあります\n"},

                //ホーム画面・メニュー関連
                {"IDS_DLGOPEMENUTXT_NOW","現在"},
                {"IDS_DLGOPEMENUTXT_CHG","充電開始"},
                {"IDS_DLGOPEMENUTXT_DCH","放電開始"},
                {"IDS_DLGOPEMENUTXT_STOP","停止"},
                {"IDS_DLGOPEMENUTXT_LOCK","コネクタロック"},
                {"IDS_DLGOPEMENUTXT_UNLOCK","コネクタロック解除"},
                {"IDS_DLGOPEMENU_HORIZONTXT_LOCK","コネクタ\nロック"},
                {"IDS_DLGOPEMENU_HORIZONTXT_UNLOCK","コネクタ\nロック解除"},

                //設定画面呼出設定
                {"IDS_PAIRINGINFODELETECAPTION","本アプリの利用をやめる場合は、本アプリを削除する前に以下のボタンでペアリング情報の削除を行ってください。この操作では他のスマートフォンのペアリング情報は削除しません。"},
                {"IDS_PAIRINGINFOCURSTAT","現在の設定:"},
                {"IDS_APPSETSSD","アプリ起動中に画面を消さない"},
                {"IDS_APPSETUTU","EVPS時刻自動更新"},
                {"IDS_APPSETVER","バージョン情報"},
                {"IDS_APPSETPAIRING","ペアリング設定"},
                {"IDS_APPSETADMIN","施工者設定"},
                {"IDS_APPSETPVSV","PV関連設定の非表示"},
                {"IDS_APPSETUTUDETAIL","EVPS本体とスマホの時刻が約5～60分ずれていると時刻合わせを行います"},

                //初期設定画面(5.1~)
                {"IDS_INITPAIRSETTITLE","接続方式設定"},
                {"IDS_INITPAIRSETCAPTION","接続方式を選択してください"},
                {"IDS_INITPAIRSETCAPTION2","※接続可能なスマートフォンは最大4台です。"},

                {"IDS_INITPAIRSETBUTTON1","直接接続"},
                {"IDS_INITPAIRSETBUTTON2","ルータ経由接続"},
                {"IDS_INITPAIRSETBUTTON3","デモモードを起動する"},
                {"IDS_INITPAIRSETBUTTON4","本体と接続"},

                {"IDS_INITROUTERSETCAPTION","通信アダプタ側面の切り替えスイッチを「ルーター経由」に切り替えた後、リンクLEDが点灯していることを確認してから接続するWi-Fiアクセスポイントを選択してください。"},
                {"IDS_INITROUTERSETBUTTON1","接続済みのアクセスポイントを使用する"},
                {"IDS_INITROUTERSETBUTTON2","WPS接続する"},
                {"IDS_INITROUTERSETBUTTON3","新たにアクセスポイントを検索する"},

                {"IDS_INITROUTERCAPTION3","通信アダプタの設定方法は取扱説明書をご参照ください"},

                {"IDS_INITPAIRSETTITLE2","接続設定開始"},
                {"IDS_INITPAIRSETCAPTION3","接続を開始してください"},
                {"IDS_INITPAIRSETCAPTION4","※直接接続の場合は取扱説明書の「iOSの場合」の手順に従って操作を行ってください"},
                {"IDS_INITPAIRSETTITLE3","アクセスポイントに接続"},
                {"IDS_INITROUTERSETCAPTION2","【ルータ経由接続の場合】\n通信アダプタ側面の切り替えスイッチを「ROUTER」に切り替えた後、リンクLEDが点灯していることを確認してから接続するWi-Fiアクセスポイントを選択してください\n\n【直接接続の場合】\n通信アダプタ側面の切り替えスイッチを「DIRECT」に切り替えた後、通信アダプタ裏面に記載のSSIDに接続してください"},
                {"IDS_DLGBODYTXT_WIFISETTINGCONFIRM11","Wi-Fiの設定画面に移動します。\nルーター経由接続の場合は通信アダプタを接続しているWi-Fiアクセスポイントに接続してください。\n直接接続の場合は通信アダプタ裏面に記載のSSIDに接続してください。"},
                
                ///////////////////////////////////////////////////C2/////////////////////////////////////////////////
                //各ページ共通
                {"IDS_C2_COM_BACK","戻る"},
                {"IDS_C2_COM_SAVE","設定保存"},
                {"IDS_C2_COM_SAVE2","設定する"},
                {"IDS_C2_COM_YES","はい"},
                {"IDS_C2_COM_OK","OK"},

                //機器選択画面
                {"IDS_C2_SCNTITLETXT_SELECTCONNECTMODELS","接続機種選択画面"},
                {"IDS_C2_SCNDETAILTXT_SELECTCONNECTMODELS","接続する機種を選択してください"},
                {"IDS_C2_SCNBTNTXT_SELECT_DNEVC_D6075","DNEVC-D6075"},
                {"IDS_C2_SCNBTNTXT_SELECT_VCG_666CN7","VCG-666CN7"},
                {"IDS_C2_SCNBTNTXT_SELECT_DNEVC_SD6075","DNEVC-SD6075"},
                {"IDS_C2_SCNBTNTXT_SELECT_VSG3_666CN7","VSG3-666CN7"},
                {"IDS_C2_SCNBTNTXT_SELECT_DEMO","デモモードを開く"},
                {"IDS_C2_SCNTITLETXT_SELECTCONNECTPRODUCT","接続先選択画面"},
                {"IDS_C2_SCNDETAILTXT_SELECTCONNECTPRODUCT","接続するV2Hを選択してください"},
                {"IDS_C2_SCNDETAILTXT_RECONNECT_1","接続できるV2Hが見つかりませんでした\nもう一度接続先を検索してください\n解決しない場合は、下記リンク先をご確認ください。"},
                {"IDS_C2_SCNDETAILTXT_RECONNECT_HYPERLINK","V2Hウェブサイト"},
                {"IDS_C2_SCNDETAILTXT_RECONNECT_2",""},
                {"IDS_C2_SCNBTNTXT_RECONNECT","戻って検索"},
                {"IDS_C2_SCNBTNTXT_SELECT_PREVPRODUCT","もとのV2Hに接続する"},
                {"IDS_C2_SCNTITLETXT_FORCEDCONNECT","接続先直接設定"},
                {"IDS_C2_SCNDETAILTXT_FORCEDCONNECT","この画面の操作は設置業者やお客様相談室の指示に従って実行してください。\n\n通信ボードのIPアドレスを以下に設定してからアプリを閉じてください。"},
                {"IDS_C2_SCNBTNTXT_FORCED_IP_CONFIRM","アドレス確定"},
                {"IDS_C2_SCNBTNTXT_FORCED_CLOSE","アプリを閉じる"},
                {"IDS_C2_SCNLBLTXT_FORCED_CONNECT_MODEL","接続機種"},
                {"IDS_C2_SCNCMBTXT_FORCED_DNEVC_SD6075","DNEVC-SD6075"},
                {"IDS_C2_SCNCMBTXT_FORCED_VSG3_666CN7","VSG3-666CN7"},

                //メインページ
                {"IDS_C2_DETAILTXT_TIMER1","タイマー1"},
                {"IDS_C2_DETAILTXT_TIMER2","タイマー2"},
                {"IDS_C2_DETAILTXT_TIMER3","タイマー3"},
                {"IDS_C2_DETAILTXT_TIMER4","タイマー4"},
                {"IDS_C2_DETAILTXT_CHARGESTOP","充電停止充電率"},
                {"IDS_C2_DETAILTXT_CHARGESTOP_GENERAL","通常"},
                {"IDS_C2_DETAILTXT_CHARGESTOP_SPECIAL","グリーン/余剰電力充電"},
                {"IDS_C2_DETAILTXT_DISCHARGESTOP","放電停止充電率"},
                {"IDS_C2_DETAILTXT_DISCHARGESTOP_GENERAL","通常"},
                {"IDS_C2_DETAILTXT_DISCHARGESTOP_SPECIAL","自立"},
                {"IDS_C2_DETAILTXT_SURPLUSSTOP","余剰電力充電停止"},
                {"IDS_C2_DETAILTXT_SURPLUSSTOP_SENTENCE","余剰電力充電中に充電電力が低下し車両の電池残量が設定値分低下すると停止します"},
                {"IDS_C2_DETAILTXT_INTELLIGENT_DISCHARGE","インテリ・放電制御"},
                {"IDS_C2_DETAILTXT_INTELLIGENT_DISCHARGE_SENTENCE","放電中に出力が小さい場合、直近の利用状況に基づき放電を一時停止または完全停止します(系統からの買電になります)"},
                {"IDS_C2_DETAILTXT_INTELLIGENT_GREEN","インテリ・グリーン制御"},
                {"IDS_C2_DETAILTXT_INTELLIGENT_GREEN_SENTENCE","グリーンモード中に出力が小さい場合、放電を一時停止します(系統からの買電になります)"},

                { "IDS_C2_DETAILTXT_SWITCH_SELFOPERATION", "自立運転切換設定" },
                { "IDS_C2_DETAILTXT_SWITCH_SELFOPERATION_SENTENCE", "停電検出時、自動的に自立運転を開始します" },

                {"IDS_C2_DETAILTXT_AUTOCHARGE","自動充電"},
                {"IDS_C2_DETAILTXT_AUTOCHARGE_SENTENCE","余剰電力充電やグリーンモードのときに充電率が低い場合、系統電力を使用して充電します"},
                {"IDS_C2_DETAILTXT_ECHONETLIGHT","ECHONET Lite設定"},
                {"IDS_C2_DETAILTXT_ECHONETLIGHT_SENTENCE","ECHONET Lite による操作を受け付けます"},
                {"IDS_C2_DETAILTXT_DISKEY","プラグホルダ ボタン無効設定"},
                {"IDS_C2_DETAILTXT_DISKEY_SENTENCE_0","無効なボタンはありません"},
                {"IDS_C2_DETAILTXT_DISKEY_SENTENCE_1","すべてのボタンが無効です"},
                {"IDS_C2_DETAILTXT_DISKEY_SENTENCE_2","充電のみ無効です"},
                {"IDS_C2_DETAILTXT_DISKEY_SENTENCE_3","放電のみ無効です"},
                {"IDS_C2_DETAILTXT_DISKEY_SENTENCE_4","コネクタロックと充電が無効です"},
                {"IDS_C2_DETAILTXT_DISKEY_SENTENCE_5","コネクタロックと放電が無効です"},
                {"IDS_C2_DETAILTXT_DISKEY_SENTENCE_6","充電と放電が無効です"},

                {"IDS_C2_DETAILTXT_UNITCLOCK","本体時刻設定"},
                {"IDS_C2_DETAILTXT_INIT","設定初期化"},
                {"IDS_C2_DETAILTXT_SELF","自立試運転"},
                {"IDS_C2_DETAILTXT_CONNECTVEHICLE","接続車両"},
                {"IDS_C2_DETAILTXT_AUTO_CONNECTORLOCK","自動コネクタロック"},
                {"IDS_C2_DETAILTXT_AUTO_CONNECTORLOCK_SENTENCE","対応車両の場合、コネクタを自動的にロックします"},

                //情報提供機能
                //定義不要

                //設定ダイアログ
                {"IDS_C2_DLGTITLETXT_CHARGESTOP","充電停止充電率設定"},
                {"IDS_C2_DLGTITLETXT_DISCHARGESTOP","放電停止充電率設定"},
                {"IDS_C2_DLGTITLETXT_SURPLUSSTOP","余剰電力充電停止設定"},
                {"IDS_C2_DLGTITLETXT_AUTOCHARGE","自動充電設定"},
                {"IDS_C2_DLGTITLETXT_DISKEY","プラグホルダ ボタン無効設定"},

                {"IDS_C2_DLGTITLETXT_UNITCLOCK","本体時刻設定"},
                {"IDS_C2_DLGTITLETXT_INIT","本体設定初期化"},
                {"IDS_C2_DLGTITLETXT_CONNECTVEHICLE","接続車両設定"},
                {"IDS_C2_DLGTITLETXT_SELF","自立試運転"},
                {"IDS_C2_DLGTITLETXT_PASSCODE","パスコード入力"},
                {"IDS_C2_DLGTITLETXT_RESETHISTORY","履歴消去確認"},

                {"IDS_C2_DLGTXT_TIMER_ENDISCHOICE","無効・有効"},
                {"IDS_C2_DLGTXT_TIMER_KIND","運転種別"},
                {"IDS_C2_DLGTXT_TIMER_STARTTIME","開始時刻"},
                {"IDS_C2_DLGTXT_TIMER_STOPTIME","停止時刻"},
                {"IDS_C2_DLGTXT_TIMER_COLON",":"},
                {"IDS_C2_DLGTXT_TIMER_HYPHEN","-"},
                {"IDS_C2_DLGTXT_TIMER_ON","ON"},
                {"IDS_C2_DLGTXT_TIMER_OFF","OFF"},
                {"IDS_C2_DLGTXT_TIMER_DEMO","デモモードではタイマーは動作しません"},

                {"IDS_C2_DLGTXT_CHARGESTOP_GENERAL","充電"},
                {"IDS_C2_DLGTXT_CHARGESTOP_SPECIAL","グリーン\n余剰電力充電"},

                {"IDS_C2_DLGTXT_DISCHARGESTOP_GENERAL","連系運転時(通常)"},
                {"IDS_C2_DLGTXT_DISCHARGESTOP_SPECIAL","自立運転時(停電)"},

                {"IDS_C2_DLGTXT_SURPLUSSTOP_DECREASE","充電停止する低下率"},
                {"IDS_C2_DLGTXT_SURPLUSSTOP_SENTENCE","余剰電力充電を行っている場合に、PV発電量が減少するなどして充電電力が低下すると、車両システムの電力消費等で電池残量が低下します。\n運転中に電池残量がどれだけ低下したら運転停止するかを設定します。"},

                {"IDS_C2_DLGTXT_AUTOCHARGE_BATTELY","自動充電電池残量"},
                {"IDS_C2_DLGTXT_AUTOCHARGE_SENTENCE","グリーン/余剰電力充電のとき、PV発電量などが小さく車両電池残量が低すぎると運転継続できない場合があります。\nそこで電池残量が設定値以下の場合は設定値まで系統電力を併用して充電を行います。"},
                {"IDS_C2_DLGTXT_BUTTONDIS","無効にするボタン"},

                {"IDS_C2_DLGTXT_BUTTONDIS_SENTENCE","プラグホルダのボタンを無効にします。\n本体が停電するとこの設定は解除されます。"},

                { "IDS_C2_DLGTXT_UNITCLOCK_SENTENCE1","※EVPS本体の時計を指定した日時に合わせます"},
                {"IDS_C2_DLGTXT_UNITCLOCK_NOW","現在の設定時刻"},
                {"IDS_C2_DLGTXT_UNITCLOCK_YEAR","年"},
                {"IDS_C2_DLGTXT_UNITCLOCK_MONTH","月"},
                {"IDS_C2_DLGTXT_UNITCLOCK_DAY","日"},
                {"IDS_C2_DLGTXT_UNITCLOCK_HOUR","時"},
                {"IDS_C2_DLGTXT_UNITCLOCK_MINUTE","分"},
                {"IDS_C2_DLGTXT_UNITCLOCK_SENTENCE2","※設定の反映には時間がかかる場合があります。"},


                {"IDS_C2_DLGTXT_INIT_SENTENCE","本体設定を初期化します\n接続先やアプリ設定などは初期化しません"},
                {"IDS_C2_DLGTXT_INIT_EXECUTE","実行"},
                {"IDS_C2_DLGTXT_SELF_SENTENCE","自立運転の試運転を行います。\n取扱説明書を参照し、試運転の実施方法を確認してください。\n試運転実施中は家庭内が停電します。\n車両の電池残量が十分高いことを確認してください。\n試運転終了後、通常動作に戻るために 5 分以上かかります。\n\n取扱説明書に従い試運転実施する場合は「はい」を押してください。"},
                {"IDS_C2_DLGTXT_CONNECTVEHICLE","車両タイプ"},
                {"IDS_C2_DLGTXT_CONNECTVEHICLE_SENTENCE1","ご使用になる車両のタイプを選択してください。\n設定する車両タイプは、下記リンク先をご確認ください。"},
                {"IDS_C2_DLGTXT_CONNECTVEHICLE_LINK","V2Hウェブサイト"},
                {"IDS_C2_DLGTXT_CONNECTVEHICLE_SENTENCE2","異なるタイプを選択しないようにご注意ください。\n設定を変更するとタイマーがすべて OFF になります。"},

                {"IDS_C2_DLGTXT_BUILDER_ID","施工者ID"},
                {"IDS_C2_DLGTXT_PASSCODE","パスコード"},
                {"IDS_C2_DLGTXT_BUILDER_SUCCESS","完了しました"},


                {"IDS_C2_DLGTXT_RESETHISTORY_SENTENCE","履歴情報を消去してもよろしいでしょうか\n消去後の復旧はできません"},

                //エラーメッセージ
                {"IDS_C2_DLGERROR_TIMER_NGCAPTION","時刻を確認してください"},
                {"IDS_C2_DLGERROR_TIMER_DAYOFWEEK","曜日を選択してください"},
                {"IDS_C2_DLGERROR_TIMER_MINUTEWAIT","他のタイマーと時間が重複しないように設定してください"},
                { "IDS_C2_DLGERROR_TIMER_TIMEOFFWORNIG", "タイマーの合計時間が{0}を超えないように設定してください" },
                {"IDS_C2_DLGERROR_TIMER_UNITCLOCK_NG","V2H 本体に時刻を設定してください"},
                {"IDS_C2_DLGERROR_CHARGESTOP1","放電停止する充電率よりも高い値を設定してください"},
                {"IDS_C2_DLGERROR_CHARGESTOP2","放電停止する充電率よりも高い値を設定してください"},
                {"IDS_C2_DLGERROR_DISCHARGESTOP1","充電停止する充電率よりも低い値を設定してください"},
                {"IDS_C2_DLGERROR_DISCHARGESTOP2","充電停止する充電率よりも低い値を設定してください"},
                {"IDS_C2_DLGERROR_RECIEVE_NACK","本体に設定できませんでした\nもう一度やり直してください"},
                {"IDS_C2_DLGERROR_RESETHISTORY_NACK","消去できませんでした\nもう一度やり直してください"},
                {"IDS_C2_DLGERROR_SET_TIMEOUT","本体からの応答がありません\nもう一度やり直してください"},
                {"IDS_C2_DLGERROR_UNITCLOCK_NONE","存在しない日付です"},
                {"IDS_C2_DLGERROR_INIT_RECIEVE_NACK","初期化が完了できませんでした\nもう一度やり直してください"},
                {"IDS_C2_DLGERROR_SELF_RECIEVE_NACK","試運転開始できませんでした\n取扱説明書に従ってもう一度やり直してください"},
                {"IDS_C2_DLGERROR_BUIDLERID_STRING_NG","施工者IDまたはパスコードが異なります"},
                {"IDS_C2_DLGERROR_BUIDLERID_MIN_LEN","施工者IDまたはパスコードが異なります"},
                {"IDS_C2_DLGERROR_PASSCODE_UNMATCH","施工者IDまたはパスコードが異なります"},

                {"IDS_C2_DLGERROR_SEARCH_TIMEOUT_TITLE","接続に失敗しました"},
                {"IDS_C2_DLGERROR_SEARCH_TIMEOUT1","以下の項目を確認してください\n・無線LANに接続していますか？\n・V2Hと同じルーターに接続していますか？\n・V2H本体の電源は入っていますか？\n・V2HとルーターをつなぐLANケーブルが抜けていませんか？\n\n解決しない場合は、下記リンク先をご確認ください。"},
                {"IDS_C2_DLGERROR_SEARCH_TIMEOUT_LINK","V2Hウェブサイト"},
                {"IDS_C2_DLGERROR_SEARCH_TIMEOUT2",""},
                {"IDS_C2_DLGERROR_SEARCH_STOP","接続を中断する"},
                {"IDS_C2_DLGERROR_GET_TIMEOUT_TITLE","通信がありません"},
                {"IDS_C2_DLGERROR_GET_TIMEOUT1","以下の項目を確認してください\n・無線LANに接続していますか？\n・V2Hと同じルーターに接続していますか？\n・V2H本体の電源は入っていますか？\n・V2HとルーターをつなぐLANケーブルが抜けていませんか？\n\n解決しない場合は、下記リンク先をご確認ください。"},
                {"IDS_C2_DLGERROR_GET_TIMEOUT_LINK","V2Hウェブサイト"},
                {"IDS_C2_DLGERROR_GET_TIMEOUT2",""},
                {"IDS_C2_DLGERROR_RECEIVE_NACK_TITLE","操作に失敗しました"},
                {"IDS_C2_DLGERROR_RECEIVE_NACK","しばらくしてからもう一度操作してください"},
                {"IDS_C2_DLGERROR_BUILDER_TIMEOUT","本体からの応答がありません\n接続状況と本体状態を確認後、もう一度やり直してください"},
                {"IDS_C2_DLGERROR_BUILDER_NACK","本体に設定できませんでした\n接続状況と本体状態を確認後、再度やり直してください"},

                {"IDS_C2_DLGERROR_TIMER_OFF","確認"},
                {"IDS_C2_DLGERROR_TIMER_OFF_SENTENCE","タイマーがOFFになりました。\n再設定してください。"},
                {"IDS_C2_DLGERROR_ACLINK_ENABLE","アプリは利用できません"},
                {"IDS_C2_DLGERROR_ACLINK_ENABLE_SENTENCE","AC連携設定が有効になっているためこのアプリはご利用になれません。パワコンから操作を行ってください。"},

                {"IDS_C2_DLGERROR_ZIP_LOG_ERROR","ログファイルの作成に失敗しました"},
                {"IDS_C2_DLGERROR_SEND_EMAIL_ERROR","メールアプリ起動に失敗しました"},

                //詳細ページ
                {"IDS_C2_DETAILTXT_APPSET_LIGHTOUT","アプリ起動中に画面を消さない"},
                {"IDS_C2_DETAILTXT_APPSET_TIME","EVPS時刻自動更新"},
                {"IDS_C2_DETAILTXT_APPSET_TIME_SENTENCE","EVPS本体とスマホの時刻が約5～60分ずれていると時刻合わせを行います"},
                {"IDS_C2_DETAILTXT_APPSET_VER","ソフトウェア情報"},
                {"IDS_C2_DETAILTXT_APPSET_CONNECT","接続先切り替え"},
                {"IDS_C2_DETAILTXT_APPSET_SERVICE","サービス画面"},
                {"IDS_C2_DETAILTXT_APPSET_VER_APPLI","アプリバージョン"},
                {"IDS_C2_DETAILTXT_APPSET_VER_MAC","本体MACアドレス"},
                {"IDS_C2_DETAILTXT_APPSET_VER_IP","本体IPアドレス"},
                {"IDS_C2_DETAILTXT_APPSET_VER_OUTPUT","ログ書き出し"},

                {"IDS_C2OEM_DLGOPEMENUTXT_DISCHARGE1","家"},
                {"IDS_C2OEM_DLGOPEMENUTXT_DISCHARGE2","へ"},
                {"IDS_C2OEM_DLGOPEMENUTXT_DISCHARGE3","放電"},
                {"IDS_C2OEM_DLGOPEMENUTXT_CHARGE1","車"},
                {"IDS_C2OEM_DLGOPEMENUTXT_CHARGE2","へ"},
                {"IDS_C2OEM_DLGOPEMENUTXT_CHARGE3","充電"},
                {"IDS_C2OEM_DLGOPEMENUTXT_CONNECTER_LOCK","コネクタロックを解除"},
                {"IDS_C2OEM_DLGOPEMENUTXT_CONNECTER_UNLOCK","コネクタロックを実施"},
                {"IDS_C2OEM_DLGOPEMENUTXT_CLOSE","閉じる"},

                {"IDS_DLGTITLETXT_READYSYSTEM","運転準備中です"},
                {"IDS_DLGBODYTXT_READYSYSTEM","\nシステムの起動および系統電圧の状態確認を行っています。\n５分程度時間がかかります。今しばらくお待ちください。"},
            };
        #endregion
    }
}
