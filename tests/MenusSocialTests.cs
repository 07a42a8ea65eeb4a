using System;
using Xunit;

public class MenusSocialTests
{
	// A gem pack may be bought only while this month's spending plus its price stays within the age limit
	// (a limit of 0 or less is no limit).
	[Theory]
	[InlineData(0, 100000, 10000, true)]
	[InlineData(5000, 4000, 1000, true)]
	[InlineData(5000, 4001, 1000, false)]
	[InlineData(20000, 0, 24000, false)]
	public void APurchaseStaysWithinTheMonthlyLimit(int limit, int spent, int price, bool allowed)
	{
		Assert.Equal(allowed, ShopScript.IsInLimit(limit, spent, price));
	}

	// A scrip trade needs enough of its material, a trade left in its limit, and an end date not passed.
	[Fact]
	public void AScripTradeNeedsMaterialTradesLeftAndTime()
	{
		m_scrip_trade trade = new m_scrip_trade { MatAmount = 10, TradeLimit = 2, UserTradedNum = 1 };
		Assert.True(Menu_ScripShop.CanTrade(trade, 10));
		Assert.False(Menu_ScripShop.CanTrade(trade, 9));
		trade.UserTradedNum = 2;
		Assert.False(Menu_ScripShop.CanTrade(trade, 50));
		trade.TradeLimit = 0;
		Assert.True(Menu_ScripShop.CanTrade(trade, 50));
		trade.LimitedEnd = DateTime.Now.AddDays(-1);
		Assert.False(Menu_ScripShop.CanTrade(trade, 50));
	}
}
