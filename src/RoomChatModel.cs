using System.Collections;
using System.Collections.Generic;

public class RoomChatModel {
}
