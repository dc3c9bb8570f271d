namespace GameTextData {
	//ステージの部屋構成（離れからの戻り先が変わる）
	public enum StageType {
		Type0,
		Type1,
		Type2
	}

	//効果音を鳴らすか
	public enum SoundSwitch {
		ON,
		OFF
	}

	//キャラの表情
	public enum CharaFaceType {
		通常 = 0
	}

	//台詞の表示方法
	public enum TextDispMode {
		//一文字ずつ
		interval,
		//全文まとめて
		all
	}
}
