// 가방/창고의 칸: 룬 슬롯(RuneSlot)과 같은 일을 하는 InventorySlot 프리팹의 컴포넌트
public class InventorySlot : RuneSlot
{
}
