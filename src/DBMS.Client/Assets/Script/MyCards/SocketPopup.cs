using UnityEngine;
using System;

public class GReturnCode
{
	public const int SUCCESS = 1;
	
	/// <summary>
	/// 알수없는 에러
	/// </summary>
	public const int UNKNOWN_ERR = 100;
	
	//
	//#### 쿠폰관련
	//
	
	/// <summary>
	/// 쿠폰 최소
	/// </summary>
	public const int BASE_COUPON = 10001;
	
	/// <summary>
	/// 유효하지 않은 코드
	/// </summary>
	public const int INVALID_CODE = 10002;
	
	/// <summary>
	/// 이미 사용한 쿠폰
	/// </summary>
	public const int USED_COUPON = 10003;
	
	 /// <summary>
	 /// 기간이 지난 쿠폰
	 /// </summary>
	public const int EXPIRED_DATE = 10004;
	 
	/// <summary>
	/// 쿠폰 사용 처리 실패
	/// </summary>
	public const int USE_COUPON_FAILED = 10005;
	
	/// <summary>
	/// 쿠폰 사용 쿨다운 
	/// </summary>
	public const int COOLDOWN_TIME_OVER = 10006;
	
	
	/// <summary>
	/// 쿠폰 최대
	/// </summary>
	public const int MAX_COUPON = 11000;
	
	
	//
	//#### 인앱구매관련
	//	
	
	/// <summary>
	/// 구매 최소
	/// </summary>
	public const int BASE_PURCHASE = 11001;
	
	/// <summary>
	/// 판매목록에 없는 상품
	/// </summary>
	public const int NOT_SALE_PRODUCT = 11002;
	
	/// <summary>
	/// 잔액 부족
	/// </summary>
	public const int NOT_ENOUGH_MONEY = 11003;
	
	/// <summary>
	/// 이미 받은 보상
	/// </summary>
	public const int ALREADY_PICKUP = 11004;
	
	/// <summary>
	/// 구매 거부(프로세스 오류)
	/// </summary>
	public const int PURCHASE_DENIED = 11005;
	
	/// <summary>
	/// 이미 존재하는 물품
	/// </summary>
	public const int ALREADY_EXISTS_ITEM = 11006;
	
	/// <summary>
	/// 냥코인 부족
	/// </summary>
	public const int NOT_ENOUGH_COIN = 11007;
	
	/// <summary>
	/// 젬 부족
	/// </summary>
	public const int NOT_ENOUGH_GOLD = 11008;
	
	/// <summary>
	/// 복숭아 부족
	/// </summary>
	public const int NOT_ENOUGH_PEACH = 11009;
	
	/// <summary>
	/// 우정포인트 부족
	/// </summary>
	public const int NOT_ENOUGH_FRIENDSHIP = 11010;
	
	/// <summary>
	/// 이달의 판매상품
	/// </summary>
	public const int LIMITED_SALE_MONHLY = 11011;
	
	/// <summary>
	/// 이미 매일 지급되는 캐릭터이있음
	/// </summary>
	public const int ALREADY_DAILY_CARDPACK = 11012;
	
	
	/// <summary>
	/// 구매 최대
	/// </summary>
	public const int MAX_PURCHASE = 12000;
	
	
	
	//
	//##### 가챠폰 관련
	//		
	
	/// <summary>
	/// 가챠폰 최소
	/// </summary>
	public const int BASE_GACHAPON = 12001;
	
	/// <summary>
	/// 해당하는 카드를 가챠를 돌릴 수 없는 지갑에서 시도
	/// </summary>
	public const int UNHANDLED_GACHA = 12002;
	
	/// <summary>
	/// 이전 가챠에서 실패하여 카드를 가져오지 못했다.
	/// </summary>
	public const int PREV_GACHA_ERROR = 12003;
	
	/// <summary>
	/// 구매 수량이 맞지 않음
	/// </summary>
	public const int COUNT_CHECK_ERROR = 12004;

	/// <summary>
	/// 가챠폰 최대
	/// </summary>
	public const int MAX_GACHAPON = 13000;


	 
	//
	//##### 닉네임 관련
	//	
	
	/// <summary>
	/// 닉네임 최소 
	/// </summary>
	public const int BASE_NICKNAME = 13001;

	/// <summary>
	/// 이미 존재하는 닉네임
	/// </summary>
	public const int EXIST_NAME = 13002;

	
	/// <summary>
	/// 사용할 수 없는 문자
	/// </summary>
	public const int UNUSABLE_CHAR = 13003;
	
	/// <summary>
	/// 금칙어 사용
	/// </summary>
	public const int UNUSABLE_WORD = 13004;

	
	/// <summary>
	/// 내 닉네임과 같은 이름
	/// </summary>
	public const int SAME_NAME = 13005;
	
	 /// <summary>
	 /// 닉네임 짧다
	 /// </summary>
	public const int TOO_SHORT = 13006;
	
	/// <summary>
	/// 닉네임 길다
	/// </summary>
	public const int TOO_LONG = 13007;

	/// <summary>
	/// 닉네임 최대 
	/// </summary>
	public const int MAX_NICKNAME = 14000;


	//
	//##### 카드강화 관련
	//			


	/// <summary>
	/// 강화 최소
	/// </summary>
	public const int BASE_CARDUP = 14001;

	/// <summary>
	/// 이미 최대 레벨
	/// </summary>
	public const int ALREADY_MAX_LEV = 14002;
	
	/// <summary>
	/// 최대 레벨이 아니다
	/// </summary>
	public const int NOT_MAX_LEV = 14003;
	
	/// <summary>
	///  슬롯 없음
	/// </summary>
	public const int SLOT_FULL = 14004;
	
	/// <summary>
	///  시간 부족
	/// </summary>
	public const int UNTRAINING_NOT_ENOUGH_TIME = 14005;
	
	/// <summary>
	/// 업그레이드할 카드 못찾음
	/// </summary>
	public const int UPGRADE_CARD_NOT_FOUND = 14006;
	/// <summary>
	/// 강화 최대
	/// </summary>
	public const int MAX_CARDUP = 15000;


	//
	//##### 인증 관련
	//			

	/// <summary>
	/// 인증 최소
	/// </summary>
	public const int BASE_AUTH = 15001;
	
	/// <summary>
	/// 만료 되거나 이상한 GUID
	/// </summary>
	public const int INVALID_GUID = 15002;

	
	/// <summary>
	/// 캐릭터 없음
	/// </summary>
	public const int NO_CHARACTER = 15003;
	
	
	/// <summary>
	/// 계정 삭제
	/// </summary>
	public const int ACCOUNT_DROP = 15004;
	
	/// <summary>
	/// 인증 최대
	/// </summary>
	public const int MAX_AUTH = 16000;

	//
	//##### chan 관련
	//			

	/// <summary>
	/// chan 최소
	/// </summary>
	public const int BASE_CHAT_CHANNEL = 16001;
	
	/// <summary>
	/// 채널에 할당 되지 않음
	/// </summary>
	public const int NOT_ASSIGN = 16002; 
	
	/// <summary>
	/// chan 최대
	/// </summary>
	public const int MAX_CHAT_CHANNEL = 17000;

	 //
	//##### 친구 관련
	//			

	/// <summary>
	/// 친구 최소
	/// </summary>
	public const int BASE_FRIENDS = 17001;
	

	public const int MAX_MY_FRIENDS = 17002; 
	public const int MAX_OTHER_FRIENDS = 17003;
	public const int MAX_OTHER_FRIEND_REQUEST = 17004;
	public const int ALREADY_FRIEND_ADDED = 17005;
	public const int MAX_RECV_FRIEND_POINT = 17006;
	
	/// <summary>
	/// 일일 친구 삭제 한도
	/// </summary>
	public const int DELETE_LIMIT = 17007;
	
	public const int MAX_MY_ADDED_FRIEND = 17008; 
	
	
	/// <summary>
	/// 친구 최대
	/// </summary>
	public const int MAX_FRIENDS = 18000;
	
	
	//
	//##### 초대 관련
	//			

	/// <summary>
	/// 초대 최소
	/// </summary>
	public const int BASE_INVITE = 18001;


	/// <summary>
	/// 상대의 플리넷 상태가 온라인이 아니거나 없는 사용자 입니다
	/// </summary>
	public const int OFFLINE_USER = 18002;
	
	/// <summary>
	/// 이미 게임중입니다.
	/// </summary>
	public const int PLAYING_USER = 18003;
	
	/// <summary>
	/// 하루 카카오 메신저 초대 가능 한도
	/// </summary>
	public const int OVER_KAKAO_INVITE = 18004;
	
	/// <summary>
	/// 초대 최대
	/// </summary>
	public const int MAX_INVITE = 19000;

	/// <summary>
	/// 게임 최소
	/// </summary>
	public const int BASE_GAME = 19001;

	/// <summary>
	/// 게임 시작 경고용 에러 코드
	/// </summary>
	public const int READY_GAME_NOTICKET = 19002;
	
	
	/// <summary>
	/// 게임 시작 경고용 에러 코드
	/// </summary>
	public const int READY_GAME_NOPLAYER = 19003;
	
	//게임 최대
	public const int MAX_GAME = 20000;

}

public class MailData
{
	public long nUid;
	/// <summary>
	/// 보내는 캐릭
	/// </summary>
	public long nSendOid;
	          
	 /// <summary>
	 /// 받는 캐릭
	 /// </summary>
	public long nRecvOid;
	            
	 /// <summary>
	 /// 캐릭이름
	 /// </summary>
	public string szSendName;                                                        
	 /// <summary>
	 /// 안읽은 메일 값 설명 참조
	 /// </summary>
	public short nState;
	        
	/// <summary>
	/// 보상 타입 설명 참조
	/// </summary>
	public short nItemType;
	            
	/// <summary>
	/// 보상 아이템 인덱스 참조
	/// </summary>
	public int nItemId;
	               
	/// <summary>
	/// 보상 개수
	/// </summary>
	public int nAmount; 
		
	public string szMsg; 	
	
	public double SendDateVal;
	public double ExpiredDateVal;
	public double PickupDateVal;
	
	
	public DateTime SendDate;
	/// <summary>
	/// 기간
	/// </summary>
	public DateTime ExpiredDate;
	/// <summary>
	/// 읽은 시간
	/// </summary>
	public DateTime PickupDate; 
}
