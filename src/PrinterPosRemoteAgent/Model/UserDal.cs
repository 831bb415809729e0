/*
 * The stored form of the signed-in Firebase user: its user info and credential.
 */
using Firebase.Auth;

namespace PrinterPosRemoteAgent.Model;

public record UserDal(UserInfo UserInfo, FirebaseCredential Credential);
